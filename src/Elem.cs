/*
 * Plain records for pooled scene props. Elem pairs a GameObject with the pool index it was taken
 * from, ElemInPipe gathers every Elem made for one pipe so they can be recovered together, and
 * ElemData holds an id with a position, Euler angles and a scale.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 用于记录加载到场景中的游戏物体
/// </summary>
public class Elem
{
	public Elem(int index, GameObject obj)
	{
		m_iobjIndex = index;
		m_obj = obj;
	}
	
	public int m_iobjIndex; //从ScenePoolMgr加载的索引
	public GameObject m_obj; //像山、树这种的若不静态合并，被压入对象池的时候会隐藏它们，此时对象激活数为0
}





/// <summary>
/// 保存一个管道中的所有场景单元(对应的游戏物体，对应的物体所属的场景类型)，回收使用
/// </summary>
public class ElemInPipe
{
	public ElemInPipe()
	{
		m_listUsingGameObject = new List<Elem>();
	}
	
	public List<Elem> m_listUsingGameObject; //曾经创建的场景元素
}


public class ElemData
{
	public ElemData(int id, Vector3 pos, Vector3 euler, Vector3 scale)
	{
		_iElemId = id;
		_vtPos = pos;
		_vtEulerangle = euler;
		_vtScale = scale;
	}
	
	public int _iElemId;
	public Vector3 _vtPos; //场景元素的位置
	public Vector3 _vtEulerangle; //场景元素的3D世界欧拉角
	public Vector3 _vtScale; //场景元素的缩放
}
