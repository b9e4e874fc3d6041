using UnityEngine;

/// <summary>
/// The scenery of the track: creates the theme of the scene type (forest, desert or glacier; the
/// city has only its pipes' rings), for a designed level or for endless mode, and forwards each
/// pipe to it.
/// </summary>
public class SceneMgr
{
	Scene m_oScene ;
	CityRelativePosElemMgr m_oCityElemMgr ;

	public SceneMgr(int iSceneType, int iLevelId, int[] arrCaveData)
	{
		bool bEndless = EuLevelType.eu_endless_level == GameMgr.g_euLevelType ;
		if(bEndless)
		{
			// The endless obstacle pools are static: drop those of an earlier run, whose objects
			// went with their scene.
			EndlessModeObstacleMgr.Destroy() ;
		}
		switch((EuSceneType)iSceneType)
		{
		case EuSceneType.eu_scene_forest:
			m_oScene = bEndless ? new ForestScene() : new ForestScene(iSceneType, iLevelId, arrCaveData) ;
			break ;
		case EuSceneType.eu_scene_desert:
			m_oScene = bEndless ? new DesertScene() : new DesertScene(iSceneType, iLevelId, arrCaveData) ;
			break ;
		case EuSceneType.eu_scene_glacier_jokul:
			m_oScene = bEndless ? new GlacierScene() : new GlacierScene(iSceneType, iLevelId, arrCaveData) ;
			break ;
		case EuSceneType.eu_scene_city:
			m_oCityElemMgr = new CityRelativePosElemMgr() ;
			break ;
		}
		Debug.Log(string.Format("[scene] {0} scenery for {1}", (EuSceneType)iSceneType, bEndless ? "endless mode" : "level " + iLevelId)) ;
		if(null != m_oScene && false == bEndless)
		{
			// The level's hand-placed scenery, saved by SaveSceneData under the same name.
			m_oScene.LoadFileData(string.Format("Data/SceneData/{0}_{1}", iSceneType, iLevelId)) ;
		}
	}

	public void GenerateSceneElement(int pipeIndex, int pipeId, ComponentData pipeData)
	{
		if(null != m_oScene)
		{
			m_oScene.GenerateSceneElement(pipeIndex, pipeId, pipeData) ;
		}
		int iRings = null == m_oCityElemMgr ? 0 : m_oCityElemMgr.CreateElement(EuSceneType.eu_scene_city, pipeData.transform.parent, pipeId, pipeIndex) ;
		if(iRings > 0)
		{
			Debug.Log(string.Format("[scene] {0} ring(s) on pipe {1}", iRings, pipeIndex)) ;
		}
	}

	// Returns everything placed for the pipe once it has been passed.
	public void RecoverSceneElement(int pipeIndex)
	{
		if(null != m_oScene)
		{
			m_oScene.RecoverSceneElement(pipeIndex) ;
		}
		if(null != m_oCityElemMgr)
		{
			m_oCityElemMgr.RecoverElement(pipeIndex) ;
		}
	}

	// Endless mode: the difficulty mix for the next run of pipes (ids), rising with the step.
	public void ResetEndlessObstacleHard(int[] pipeIdList, int step)
	{
		if(null != m_oScene)
		{
			m_oScene.ResetEndlessObstacleHard(pipeIdList, step) ;
		}
	}

	/// <summary>
	/// A level's flag for each pipe index, from Data/SceneData/Cave{scene type}, a line a level:
	/// forest 1 a cave; glacier 2 a snowfield, 1 a cave; desert 0 palace ground. Null for a scene
	/// without the file (the city).
	/// </summary>
	public static int[] LoadCaveData(EuSceneType sceneType, int iLevelId)
	{
		TextAsset text = Resources.Load(string.Format("Data/SceneData/Cave{0}", (int)sceneType)) as TextAsset ;
		if(null == text)
		{
			return null ;
		}
		string[] arrFlag = text.text.Split('\n')[iLevelId - 1].Trim().Split(',') ;
		return System.Array.ConvertAll(arrFlag, ConvertType.ToInt) ;
	}

	/// <summary>
	/// Names of a scene's hand-placed elements, in the order of the element numbers in its data
	/// files; null for the city.
	/// </summary>
	public static string[] GetSceneElem(EuSceneType sceneType)
	{
		switch(sceneType)
		{
		case EuSceneType.eu_scene_forest:
			return new SceneElemName().GetForest() ;
		case EuSceneType.eu_scene_desert:
			return new SceneElemName().GetEgyptDesert() ;
		case EuSceneType.eu_scene_glacier_jokul:
			return new string[]{ "rock1", "rock2", "pine_tree1", "pine_tree2" } ;
		}
		return null ;
	}
}
