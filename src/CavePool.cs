using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cave laid over a pipe (forest cave, glacier ice cave), placed at the pipe's pose and
/// recovered by pipe index.
/// </summary>
public class CavePool
{
	CScenePool m_oPool ;
	Dictionary<int, ElemInPipe> m_dictUsingCave ;

	public CavePool(EuSceneType sceneType)
	{
		m_oPool = new CScenePool(new string[]{ PipeGroundPool.GetSceneFolder(sceneType) + "/cave" }) ;
		m_dictUsingCave = new Dictionary<int, ElemInPipe>() ;
	}

	public void CreateCave(int pipeIndex, int pipeId, Vector3 position, Vector3 eulerAngles)
	{
		PipeGroundPool.Place(m_oPool, m_dictUsingCave, 0, pipeIndex, position, eulerAngles) ;
		Debug.Log("[scene] cave over pipe " + pipeIndex) ;
	}

	public void RecoverCave(int pipeIndex)
	{
		PipeGroundPool.Recover(m_oPool, m_dictUsingCave, pipeIndex) ;
	}
}
