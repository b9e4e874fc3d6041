using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scenery laid out around one kind of pipe: its data file holds, per pipe id, the elements' pose
/// relative to the pipe root ("id,elem,lpx,lpy,lpz,lex,ley,lez,lsx,lsy,lsz|"), and every pipe of
/// that id gets them. Recovery is by pipe index.
/// </summary>
public class DependPipeElem
{
	Texture m_texFarTree ;
	ScenePoolMgr m_oScenePoolMgr ;

	// The texture, when given, goes on the far-tree billboards.
	public DependPipeElem(Texture texFarTree)
	{
		m_texFarTree = texFarTree ;
	}

	protected void Init(string dataFilePath, string[] arrPrefabPath)
	{
		m_oScenePoolMgr = new ScenePoolMgr(arrPrefabPath, dataFilePath) ;
	}

	// Gives the number of elements the pipe now has.
	public int CreateElement(EuSceneType sceneType, Transform trsPipe, int pipeId, int pipeIndex)
	{
		List<Elem> listElem = m_oScenePoolMgr.CreateSection(pipeId, pipeIndex, trsPipe).m_listUsingGameObject ;
		foreach(Elem elem in listElem)
		{
			Renderer render = elem.m_obj.renderer ;
			if(null != m_texFarTree && null != render && elem.m_obj.name.StartsWith("farTree"))
			{
				render.material.mainTexture = m_texFarTree ;
			}
		}
		return listElem.Count ;
	}

	public void RecoverElement(int pipeIndex)
	{
		m_oScenePoolMgr.RecoverElem(pipeIndex) ;
	}
}
