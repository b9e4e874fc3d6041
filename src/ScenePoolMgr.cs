using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Elements laid out in a data file and placed per pipe. A record is
/// "section,elem,px,py,pz,ex,ey,ez,sx,sy,sz|": section is the pipe the element belongs to, elem its
/// slot in the prefab list, then position, Euler angles and scale. Scenery stands at its world pose;
/// obstacles stand at their pose relative to the pipe they are put on. Recovery is by pipe index.
/// </summary>
public class ScenePoolMgr
{
	public const string WARN_BOARD_PATH = "Obstacle/warnBoard" ;

	string[] m_arrPrefabPath ;
	CScenePool m_oPool ;
	Dictionary<int, List<ElemData>> m_dictSectionData ;
	Dictionary<int, ElemInPipe> m_dictUsingElem ;
	// Elements still at work when their pipe was recovered (a laser mask running on ahead with the
	// rider); each goes back once it has put itself away.
	List<Elem> m_listBusyElem = new List<Elem>() ;

	public ScenePoolMgr(string[] arrPrefabPath) : this(arrPrefabPath, null)
	{
	}

	public ScenePoolMgr(string[] arrPrefabPath, string dataFilePath)
	{
		m_arrPrefabPath = arrPrefabPath ;
		m_oPool = new CScenePool(arrPrefabPath) ;
		m_dictSectionData = new Dictionary<int, List<ElemData>>() ;
		m_dictUsingElem = new Dictionary<int, ElemInPipe>() ;
		TextAsset text = null == dataFilePath ? null : Resources.Load(dataFilePath) as TextAsset ;
		if(null == text)
		{
			return ;
		}
		// Every record ends with '|', so the piece after the last one is not a record.
		string[] arrRecord = text.text.Split('|') ;
		for(int i = 0 ; i < arrRecord.Length - 1 ; i ++)
		{
			string[] arrField = arrRecord[i].Split(',') ;
			int iSection = ConvertType.ToInt(arrField[0]) ;
			if(false == m_dictSectionData.ContainsKey(iSection))
			{
				m_dictSectionData.Add(iSection, new List<ElemData>()) ;
			}
			m_dictSectionData[iSection].Add(new ElemData(ConvertType.ToInt(arrField[1]), ReadVector(arrField, 2)
											, ReadVector(arrField, 5), ReadVector(arrField, 8))) ;
		}
	}

	static Vector3 ReadVector(string[] arrField, int i)
	{
		return new Vector3(ConvertType.ToFloat(arrField[i]), ConvertType.ToFloat(arrField[i + 1]), ConvertType.ToFloat(arrField[i + 2])) ;
	}

	// Hand-placed scenery of this pipe, at its world pose.
	public void CreateElem(int pipeIndex)
	{
		CreateSection(pipeIndex, pipeIndex, null) ;
	}

	public void RecoverElem(int pipeIndex)
	{
		m_listBusyElem.RemoveAll(PushUnlessBusy) ;
		ElemInPipe elemInPipe ;
		if(false == m_dictUsingElem.TryGetValue(pipeIndex, out elemInPipe))
		{
			return ;
		}
		foreach(Elem elem in elemInPipe.m_listUsingGameObject)
		{
			if(false == PushUnlessBusy(elem))
			{
				m_listBusyElem.Add(elem) ;
			}
		}
		m_dictUsingElem.Remove(pipeIndex) ;
	}

	bool PushUnlessBusy(Elem elem)
	{
		LaserTrigger laser = elem.m_obj.GetComponent<LaserTrigger>() ;
		BallTrigger ball = elem.m_obj.GetComponent<BallTrigger>() ;
		if((null != laser && laser.IsRunning()) || (null != ball && ball.IsRunning()))
		{
			return false ;
		}
		m_oPool.Push(elem.m_obj, elem.m_iobjIndex) ;
		return true ;
	}

	public void CreateObstacle(int pipeIndex, int pipeId, Transform trsPipe)
	{
		CreateSection(pipeIndex, pipeIndex, trsPipe) ;
	}

	public void RecoverObstacle(int pipeIndex)
	{
		RecoverElem(pipeIndex) ;
	}

	/// <summary>
	/// Puts the obstacles laid on pipe obstacleIndex of this file's level onto the endless pipe,
	/// and tells whether they include a warning board.
	/// </summary>
	public void CreateObstacleInEndless(int obstacleIndex, int pipeId, Transform trsPipe, int pipeIndex, out bool isExistWarnBoard)
	{
		isExistWarnBoard = false ;
		foreach(Elem elem in CreateSection(obstacleIndex, pipeIndex, trsPipe).m_listUsingGameObject)
		{
			isExistWarnBoard |= WARN_BOARD_PATH == m_arrPrefabPath[elem.m_iobjIndex] ;
		}
	}

	// A board at the pipe's start, unless the pipe's obstacles already bring one.
	public void CreateWarningBoard(bool isExistWarnBoard, int pipeIndex, int pipeId, Transform trsPipe, int prefabIndex)
	{
		if(isExistWarnBoard)
		{
			return ;
		}
		GameObject obj = m_oPool.Pop(prefabIndex) ;
		obj.transform.position = trsPipe.position ;
		obj.transform.rotation = trsPipe.rotation ;
		GetElemInPipe(pipeIndex).m_listUsingGameObject.Add(new Elem(prefabIndex, obj)) ;
	}

	/// <summary>
	/// Places the records of one section, relative to trsPipe when it is given, and keeps them
	/// under pipeIndex for recovery.
	/// </summary>
	public ElemInPipe CreateSection(int iSection, int pipeIndex, Transform trsPipe)
	{
		ElemInPipe elemInPipe = GetElemInPipe(pipeIndex) ;
		List<ElemData> listData ;
		if(false == m_dictSectionData.TryGetValue(iSection, out listData))
		{
			return elemInPipe ;
		}
		foreach(ElemData data in listData)
		{
			GameObject obj = m_oPool.Pop(data._iElemId) ;
			if(null == obj)
			{
				Debug.Log("no scene element " + data._iElemId) ;
				continue ;
			}
			Quaternion rot = Quaternion.Euler(data._vtEulerangle) ;
			obj.transform.position = null == trsPipe ? data._vtPos : trsPipe.TransformPoint(data._vtPos) ;
			obj.transform.rotation = null == trsPipe ? rot : trsPipe.rotation * rot ;
			obj.transform.localScale = data._vtScale ;
			elemInPipe.m_listUsingGameObject.Add(new Elem(data._iElemId, obj)) ;
			if(null == trsPipe)
			{
				Debug.Log(string.Format("[scene] {0} at {1} by pipe {2}", obj.name.Replace("(Clone)", ""), obj.transform.position, iSection)) ;
			}
			// A falling trap (coconuts, ice) marks the pipe where it will land.
			obj.SendMessage("SetDangerReveal", SendMessageOptions.DontRequireReceiver) ;
		}
		return elemInPipe ;
	}

	ElemInPipe GetElemInPipe(int pipeIndex)
	{
		ElemInPipe elemInPipe ;
		if(false == m_dictUsingElem.TryGetValue(pipeIndex, out elemInPipe))
		{
			elemInPipe = new ElemInPipe() ;
			m_dictUsingElem.Add(pipeIndex, elemInPipe) ;
		}
		return elemInPipe ;
	}
}
