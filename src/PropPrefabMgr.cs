/*
 * Pools prop display objects by prop id through one CPropFactory per id, and records which props
 * are in use on each pipe. CreateProp pops an object from the id's factory, parents it under the
 * PropRoot object made in Awake, and files the id and object under the pipe index. RecoverProp
 * pushes every object filed for a pipe back to its factory and forgets that pipe. Instance is set
 * in Awake and cleared in OnDestroy only if it still points here.
 */
using UnityEngine;
using System.Collections.Generic;

// propprefab管理器,管理道具显示对象池
public class PropPrefabMgr : MonoBehaviour
{
	private static PropPrefabMgr m_oInstance;
	private GameObject PropRoot;
	/// <summary>
	/// Maps a prop id to its factory.
	/// </summary>
	private Dictionary<int, CPropFactory> m_dictProp;
	/// <summary>
	/// Maps a pipe index to the props created on it, each with its id so it can go back to the
	/// right factory.
	/// </summary>
	protected Dictionary<int, List<Elem>> _dictUsingRelicsData;
	public GameObject m_propCoin;
	public GameObject m_propSpeedUp;
	public GameObject m_propSpeedDown;
	public GameObject m_propMagnet;
	public GameObject m_propDoubleCoin;
	public GameObject m_propReverse;
	public GameObject m_propShark;
	public GameObject m_propShield;
	public GameObject m_propDiamond;
	public GameObject m_propPumice;
	public GameObject m_propBucket;
	public GameObject m_propDebris;
	public GameObject m_propAutoFly;

	void Awake()
	{
		m_oInstance = this;
		m_dictProp = new Dictionary<int, CPropFactory>();
		_dictUsingRelicsData = new Dictionary<int, List<Elem>>();
		// Id 8 has no factory, and pumice has no entry at all. Creating such an id logs the id and
		// returns null.
		m_dictProp.Add(0, new CPropFactory(m_propCoin));
		m_dictProp.Add(1, new CPropFactory(m_propSpeedUp));
		m_dictProp.Add(2, new CPropFactory(m_propSpeedDown));
		m_dictProp.Add(3, new CPropFactory(m_propMagnet));
		m_dictProp.Add(4, new CPropFactory(m_propDoubleCoin));
		m_dictProp.Add(5, new CPropFactory(m_propReverse));
		m_dictProp.Add(6, new CPropFactory(m_propShark));
		m_dictProp.Add(7, new CPropFactory(m_propShield));
		m_dictProp.Add(9, new CPropFactory(m_propBucket));
		m_dictProp.Add(10, new CPropFactory(m_propDiamond));
		m_dictProp.Add(11, new CPropFactory(m_propDebris));
		m_dictProp.Add(12, new CPropFactory(m_propAutoFly));
		PropRoot = new GameObject("PropRoot");
	}

	void OnDestroy()
	{
		if (m_oInstance == this)
		{
			m_oInstance = null;
		}
	}

	public static PropPrefabMgr Instance
	{
		get { return m_oInstance; }
	}

	/// <summary>
	/// 生成道具
	/// </summary>
	/// <param name="propId"></param>
	/// <returns></returns>
	private GameObject PopProp(int propId)
	{
		if (m_dictProp.ContainsKey(propId))
		{
			CPropFactory factory = m_dictProp[propId];
			return factory.Pop();
		}
		return null;
	}

	/// <summary>
	/// 创建道具
	/// </summary>
	/// <param name="propId">道具id</param>
	/// <param name="pipeIndex">道具所在的管子索引</param>
	/// <returns></returns>
	public GameObject CreateProp(int propId, int pipeIndex)
	{
		GameObject obj = PopProp(propId);
		if (obj == null)
		{
			Debug.Log(propId);
			return null;
		}
		obj.transform.parent = PropRoot.transform;
		// A pipe's list is created the first time a prop is placed on it.
		if (_dictUsingRelicsData.ContainsKey(pipeIndex))
		{
			List<Elem> list = _dictUsingRelicsData[pipeIndex];
			list.Add(new Elem(propId, obj));
		}
		else
		{
			List<Elem> list = new List<Elem>();
			_dictUsingRelicsData.Add(pipeIndex, list);
			list.Add(new Elem(propId, obj));
		}
		return obj;
	}

	/// <summary>
	/// 道具回收
	/// </summary>
	/// <param name="propId">道具id</param>
	/// <param name="objProp">道具对象</param>
	private void PushProp(int propId, GameObject objProp)
	{
		// Ids with no factory are ignored, so the object is neither pooled nor destroyed.
		if (m_dictProp.ContainsKey(propId))
		{
			CPropFactory factory = m_dictProp[propId];
			factory.Push(objProp);
		}
	}

	/// <summary>
	///  回收遗物，以管子为单位，回收一个管子上的所有道具
	/// </summary>
	/// <param name="pipeIndex">管子索引</param>
	public void RecoverProp(int pipeIndex)
	{
		// An unknown pipe, or a second call for the same pipe, does nothing.
		if (_dictUsingRelicsData.ContainsKey(pipeIndex))
		{
			List<Elem> list = _dictUsingRelicsData[pipeIndex];
			for (int i = 0; i < list.Count; i++)
			{
				Elem info = list[i];
				PushProp(info.m_iobjIndex, info.m_obj);
			}
			list = null;
			_dictUsingRelicsData.Remove(pipeIndex);
		}
	}
}
