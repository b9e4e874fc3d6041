using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ground laid under a pipe, the scene's floor or (glacier) a snowfield, placed at the pipe's
/// pose and recovered by pipe index.
/// </summary>
public class PipeGroundPool
{
	const int GROUND_INDEX = 0 ;
	const int SNOWFIELD_INDEX = 1 ;

	CScenePool m_oPool ;
	Dictionary<int, ElemInPipe> m_dictUsingGround ;

	public PipeGroundPool(EuSceneType sceneType)
	{
		string strFolder = GetSceneFolder(sceneType) ;
		m_oPool = new CScenePool(new string[]{ strFolder + "/ground", strFolder + "/snowfield" }) ;
		m_dictUsingGround = new Dictionary<int, ElemInPipe>() ;
	}

	// The resource folder of a scene's scenery.
	public static string GetSceneFolder(EuSceneType sceneType)
	{
		switch(sceneType)
		{
		case EuSceneType.eu_scene_forest:
			return "Scene/Forest" ;
		case EuSceneType.eu_scene_desert:
			return "Scene/Palace" ;
		}
		return "Scene/Glacier" ;
	}

	public void CreateGround(int pipeIndex, int pipeId, Vector3 position, Vector3 eulerAngles)
	{
		Place(m_oPool, m_dictUsingGround, GROUND_INDEX, pipeIndex, position, eulerAngles) ;
	}

	public void CreateSnowfield(int pipeIndex, int pipeId, Vector3 position, Vector3 eulerAngles)
	{
		Place(m_oPool, m_dictUsingGround, SNOWFIELD_INDEX, pipeIndex, position, eulerAngles) ;
	}

	public void RecoverGround(int pipeIndex)
	{
		Recover(m_oPool, m_dictUsingGround, pipeIndex) ;
	}

	// Shared with CavePool: pops slot index at the pose and keeps it under the pipe index.
	public static void Place(CScenePool pool, Dictionary<int, ElemInPipe> dictUsing, int index, int pipeIndex, Vector3 position, Vector3 eulerAngles)
	{
		GameObject obj = pool.Pop(index) ;
		obj.transform.position = position ;
		obj.transform.eulerAngles = eulerAngles ;
		if(false == dictUsing.ContainsKey(pipeIndex))
		{
			dictUsing.Add(pipeIndex, new ElemInPipe()) ;
		}
		dictUsing[pipeIndex].m_listUsingGameObject.Add(new Elem(index, obj)) ;
	}

	public static void Recover(CScenePool pool, Dictionary<int, ElemInPipe> dictUsing, int pipeIndex)
	{
		if(false == dictUsing.ContainsKey(pipeIndex))
		{
			return ;
		}
		foreach(Elem elem in dictUsing[pipeIndex].m_listUsingGameObject)
		{
			pool.Push(elem.m_obj, elem.m_iobjIndex) ;
		}
		dictUsing.Remove(pipeIndex) ;
	}
}
