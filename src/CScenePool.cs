using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of scenery prefabs by slot: slot i clones the prefab at path i. Pushed objects are
/// hidden until popped again.
/// </summary>
public class CScenePool
{
	string[] m_arrPrefabPath ;
	Object[] m_arrPrefab ;
	List<GameObject>[] m_arrListFree ;

	public CScenePool(string[] arrPrefabPath)
	{
		m_arrPrefabPath = arrPrefabPath ;
		m_arrPrefab = new Object[arrPrefabPath.Length] ;
		m_arrListFree = new List<GameObject>[arrPrefabPath.Length] ;
		for(int i = 0 ; i < arrPrefabPath.Length ; i ++)
		{
			m_arrListFree[i] = new List<GameObject>() ;
		}
	}

	// Null for a slot the pool does not have.
	public GameObject Pop(int index)
	{
		if(index < 0 || index >= m_arrPrefabPath.Length)
		{
			return null ;
		}
		List<GameObject> listFree = m_arrListFree[index] ;
		if(listFree.Count > 0)
		{
			GameObject obj = listFree[listFree.Count - 1] ;
			listFree.RemoveAt(listFree.Count - 1) ;
			obj.SetActiveRecursively(true) ;
			return obj ;
		}
		if(null == m_arrPrefab[index])
		{
			m_arrPrefab[index] = Resources.Load(m_arrPrefabPath[index], typeof(GameObject)) ;
		}
		return Object.Instantiate(m_arrPrefab[index]) as GameObject ;
	}

	public void Push(GameObject obj, int index)
	{
		obj.SetActiveRecursively(false) ;
		m_arrListFree[index].Add(obj) ;
	}
}
