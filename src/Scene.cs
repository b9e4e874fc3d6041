/*
 * Base for per-pipe scenery: a scene root, a pool of auto-created elements tracked per pipe index,
 * optional obstacle, ground, cave and manual-element managers, and delegates that subclasses fill.
 * The level constructor routes generation to the level-mode method and, for normal levels, loads
 * obstacles from an Obstacle{type}_{level} file; the parameterless constructor routes it to the
 * endless method. CreateItem records each popped object so RecoverSceneElement can push it back
 * under the same pool index. Manager fields are null-checked before use on recovery, so subclasses
 * may leave them unset.
 */
using UnityEngine;
using System.Collections.Generic;


//一种场景元素管理类，只负责场景元素的生成与回收
public abstract class Scene 
{
	public delegate void DGCreateSceneElemByFlag(int existFlag, int index, int pipeId, GameObject pipe) ;
	public delegate void DGGenerateSceneElement(int pipeIndex, int pipeId,  ComponentData pipeData) ;
	
	/// <summary>
	/// Parent of objects placed through CreateItem; it is named type_level, or 0_0 in endless mode.
	/// </summary>
	protected GameObject objSceneRoot ;

	//自动创建的场景
	protected CScenePool m_oAutoCreateSceneElemPool ;		
	/// <summary>
	/// One ElemInPipe per pipe index; subclasses add entries and RecoverAutoCreateSceneElement
	/// removes them.
	/// </summary>
	protected Dictionary<int, ElemInPipe> m_dictUsingAutoCreateElemInScene ;	
	
	//手动添加
	protected ScenePoolMgr  m_oSceneFileDataElemMgr ;
	
	//障碍物相关信息处理类
	protected ObstacleMgr	m_oObstacleMgr ;	
	/// <summary>
	/// Per-pipe flags read by GetCreateSceneElemFlagInLevelMode; null in endless mode.
	/// </summary>
	protected int[] 	m_arrCaveData ;			//可创建雪坑的元素
	protected PipeGroundPool m_oGroundPool ;
	protected CavePool m_oCavePool ;
	protected DGCreateSceneElemByFlag m_dgCreateSceneElemByFlag ;
	protected DGGenerateSceneElement m_dgGenerateSceneElement ;
	public abstract void GenerateSceneElement(int pipeIndex, int pipeId,  ComponentData pipeData) ;
	protected abstract void GenerateSceneElementInLevelMode(int pipeIndex, int pipeId,  ComponentData pipeData) ;
	protected abstract void GenerateSceneElementInEndlessMode(int pipeIndex, int pipeId,  ComponentData pipeData);
	
	public Scene(int sceneTypeId, int sceneLevelId, int[] arrCaveData)
	{ 
		objSceneRoot = new GameObject() ;	
		m_dictUsingAutoCreateElemInScene = new Dictionary<int, ElemInPipe>() ;
		objSceneRoot.name = string.Format("{0}_{1}", sceneTypeId, sceneLevelId) ;		
		string sTxtFileName = string.Format("Data/SceneData/Obstacle{0}_{1}", sceneTypeId, sceneLevelId)  ;	
		// Other level types get no obstacle manager here; CreateObstacle and RecoverObstacle then
		// skip it.
		if( EuLevelType.eu_normal_level == GameMgr.g_euLevelType )
		{
			m_oObstacleMgr = new LevelModeObstacleMgr(sTxtFileName) ;
		}
		m_arrCaveData = arrCaveData ;
		m_dgGenerateSceneElement = GenerateSceneElementInLevelMode ;
	}
	public Scene()
	{
		objSceneRoot = new GameObject() ;
		m_dictUsingAutoCreateElemInScene = new Dictionary<int, ElemInPipe>() ;
		objSceneRoot.name = string.Format("{0}_{1}", 0, 0) ;		
		m_dgGenerateSceneElement = GenerateSceneElementInEndlessMode ;
	}
	
	#region 生成场景元素
		protected void CreateCaveOrGround(int i, int id, GameObject pip)
		{
			if(null != m_dgCreateSceneElemByFlag)
			{
				int iflag = GetCreateSceneElemFlagInLevelMode(i) ;
				m_dgCreateSceneElemByFlag(iflag, i, id, pip) ;
			}
		}		
		public int GetCreateSceneElemFlagInLevelMode(int pipeIndex)
		{
			if( null != m_arrCaveData && pipeIndex < m_arrCaveData.Length )
			{
				return m_arrCaveData[pipeIndex] ;
			}
			// Returned when there is no cave data or the index is past its end.
			return -1 ;
		}
		protected void CreateCaveOrGroundInEndless(int i, int id, GameObject pip, int flag)
		{
			m_dgCreateSceneElemByFlag(flag, i, id, pip) ;
		}
		
		protected GameObject CreateItem( int treeIndex, Vector3 pos, Vector3 forward, ElemInPipe elemInPipe )
		{
			if( null == m_oAutoCreateSceneElemPool)
			{
				return null ;
			}
			GameObject obj = m_oAutoCreateSceneElemPool.Pop( treeIndex ) ;	
			if(null == obj )
			{
				Debug.Log(treeIndex);
				// An empty pool result is logged and returned as null, with nothing recorded.
				return null ;
			}
			// Recorded before positioning; setting parent afterwards keeps the world position just
			// assigned.
			elemInPipe.m_listUsingGameObject.Add( new Elem(treeIndex, obj) ) ;
			obj.transform.position = pos ;
			obj.transform.parent = objSceneRoot.transform ;
			obj.transform.forward = forward ;
			return obj ;
		}	
		//加载场景元素
		public virtual void LoadFileData(string filePath)
		{
				
		}
	#endregion
	
	#region 回收场景元素
	public  virtual void RecoverSceneElement(int pipeIndex)
	{
		// Obstacles, caves and ground are not recovered here but through RecoverObstacle, which
		// subclasses call.
		RecoverManualOpElem(pipeIndex);
		RecoverAutoCreateSceneElement(pipeIndex) ;
	}

		void RecoverCaveAndGround(int pipeIndex)
		{
			if(null != m_oGroundPool)
			{
				m_oGroundPool.RecoverGround(pipeIndex) ;
			}
			if(null != m_oCavePool)
			{
				m_oCavePool.RecoverCave(pipeIndex) ;
			}
		}
		//回收
		void RecoverAutoCreateSceneElement(int pipeIndex)
		{
			if(null == m_oAutoCreateSceneElemPool)
			{
				return ;
			}
			// A pipe with nothing recorded, or already recovered, is skipped, so a second recovery
			// has no effect.
			if( false == m_dictUsingAutoCreateElemInScene.ContainsKey( pipeIndex) )
			{
				return ;
			}
			ElemInPipe elemInPipe = m_dictUsingAutoCreateElemInScene[pipeIndex] ;
			for(int i = 0, iCountLenth = elemInPipe.m_listUsingGameObject.Count; i<iCountLenth; i ++)
			{
				Elem euElem = elemInPipe.m_listUsingGameObject[i] ;
				// Each object goes back under the pool index it was popped with.
				m_oAutoCreateSceneElemPool.Push( euElem.m_obj, euElem.m_iobjIndex ) ;
			}
			elemInPipe = null ;
			m_dictUsingAutoCreateElemInScene.Remove( pipeIndex ) ;
		}
		protected void CreateObstacle(int pipeIndex, int pipeId, Transform trsPipe)
		{
			if( null != m_oObstacleMgr )
			{
				m_oObstacleMgr.CreateObstacle(pipeIndex, pipeId, trsPipe) ;
			}
		}			
		protected void RecoverObstacle(int pipeIndex)
		{
			if( null != m_oObstacleMgr )
			{
				m_oObstacleMgr.RecoverObstacle(pipeIndex) ;
			}			
			// Cave and ground recovery is tied to obstacle recovery.
			RecoverCaveAndGround(pipeIndex) ;
		}
		
		protected void CreateManualElem(int pipeIndex)
		{
			if(null != m_oSceneFileDataElemMgr)
			{
				m_oSceneFileDataElemMgr.CreateElem(pipeIndex) ;
			}
		}
		protected void RecoverManualOpElem(int pipeIndex)
		{
			if(null != m_oSceneFileDataElemMgr)
			{
				m_oSceneFileDataElemMgr.RecoverElem(pipeIndex) ;
			}
		}
	#endregion	
	
	#region 雪坑信息处理
		public void ResetEndlessObstacleHard(int[] pipeList, int step)
		{
			// Acts only when the obstacle manager is the endless-mode kind; otherwise the cast
			// yields null and nothing happens.
			EndlessModeObstacleMgr endlessMgr = m_oObstacleMgr as EndlessModeObstacleMgr ;
			if(null != endlessMgr)
			{
				endlessMgr.ResetEndlessObstacleHard(pipeList, step) ;
			}
		}
	#endregion
}
