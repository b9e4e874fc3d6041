/*
 * Builds the palace-themed desert scene on top of Scene. For each pipe it places obstacles, a
 * ground piece and position-dependent props, and it removes them again by pipe index. Init fills
 * the pools and sets m_dgCreateSceneElemByFlag to CreatePalace. Generation then runs either in
 * level mode, which reads m_arrCaveData for each pipe, or in endless mode, which handles every
 * pipe the same way. On small-phone configuration only obstacles are built.
 */
using UnityEngine;

/// <summary>
/// 埃及场景实现
/// </summary>
public class DesertScene : Scene
{
    /// <summary>
    /// Stays null on small-phone configuration because Init returns before creating it;
    /// RecoverSceneElement checks for that.
    /// </summary>
    EgyptRelativePosElemMgr m_oDependPipeElemMgr; //记录埃及场景对上一个管道的位置有依赖关系的场景元素
	
	/// <summary>
    /// 根据场景ID和设计关卡ID加载场景
    /// </summary>
    /// <param name="scenceTypeId">g_euSceneType</param>
    /// <param name="scenceLevelId">当前管道绑定到的关卡ID</param>
    /// <param name="arrCaveData">对应场景类型编辑出的且指定给当前场景的关卡配置数据，0不创建岩洞1创建岩洞</param>	
	public DesertScene(int scenceTypeId, int scenceLevelId, int[] arrCaveData) : base(scenceTypeId, scenceLevelId, arrCaveData)
	{
        Init();
    }
	
	/// <summary>
	/// 无尽模式
	/// </summary>
	public DesertScene()
	{
		Init();
		// The obstacle manager is created after Init and outside its small-phone check, so endless
		// mode gets obstacles on every configuration.
		m_oObstacleMgr = new EndlessModeObstacleMgr(EuSceneType.eu_scene_desert);
	}

	/// <summary>
    /// 初始化当前场景各成员
    /// </summary>
	public void Init()
    {
		// On small phones the pools, this depend manager and the flag delegate all stay
		// unassigned; the generation overrides return under the same check before they would use
		// them.
		if( CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
		{
			return;
		}
		
        string[] arr = {"Scene/Palace/coffinWithMummy", "Scene/Palace/torch", "Scene/Palace/door"};
        m_oAutoCreateSceneElemPool = new CScenePool(arr);
		m_oDependPipeElemMgr = new EgyptRelativePosElemMgr();
		m_oGroundPool = new PipeGroundPool(EuSceneType.eu_scene_desert);
		// Routes m_dgCreateSceneElemByFlag to CreatePalace, so a flag of 0 yields a ground piece
		// and this scene never makes caves.
		m_dgCreateSceneElemByFlag = CreatePalace;
    }
	
	/// <summary>
    ///  每个不同类型的场景在创建场景元素时机依赖不同的条件，根据这个条件创建场景元素
    /// </summary>
    /// <param name="existFlag">依赖条件的值</param>
    private void CreatePalace(int existFlag, int index, int pipeId, GameObject pipe)
    {
        // Only flag 0 creates anything; any other value, such as the 1 that marks a cave, leaves
        // the pipe without ground.
        if(existFlag == 0)
        {
            m_oGroundPool.CreateGround(index, pipeId, pipe.transform.position, pipe.transform.eulerAngles);
        }
    }

	/// <summary>
    /// 加载当前场景文件数据
    /// </summary>
	public override void LoadFileData(string filePath)
	{
		SceneElemName sceneElemName = new SceneElemName();
        string[] aEgyptName = sceneElemName.GetEgyptDesert();
        for(int i = 0; i < aEgyptName.Length; i++)
        {
            // Turns a bare name into a resource path in place, e.g. "torch" becomes
            // "Scene/Palace/torch", before the array reaches ScenePoolMgr.
            aEgyptName[i] = string.Format("Scene/Palace/{0}", aEgyptName[i]);
        }
        m_oSceneFileDataElemMgr = new ScenePoolMgr(aEgyptName, filePath);
    }
	
	/// <summary>
    /// 为管道生成场景对象
    /// </summary>
	public override void GenerateSceneElement(int pipeIndex, int pipeId, ComponentData pipeData)
	{
		// Forwards the arguments unchanged to the m_dgGenerateSceneElement delegate.
		m_dgGenerateSceneElement(pipeIndex, pipeId, pipeData);
	}
	
	/// <summary>
    /// 在设计关卡内，为管道生成场景对象
    /// </summary>
	protected override void GenerateSceneElementInLevelMode(int pipeIndex, int pipeId, ComponentData pipeData)
	{
		// A null pipe yields nothing, not even obstacles.
		if(null == pipeData)
        {
            return;
        }
		
		// Obstacles come before the small-phone check, so they exist on every configuration.
		CreateObstacle(pipeIndex, pipeId, pipeData.transform);
		
		if( CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
		{
			return;
		}
		
		CreateCaveOrGround(pipeIndex, pipeId, pipeData.gameObject);
		
		// Depend-pipe props appear only where the cave data holds 0 for this pipe; a null array,
		// an index past its end or a value of 1 skips them. With {0,1}, pipe 0 gets them while
		// pipes 1 and 2 do not.
		if(m_arrCaveData != null && pipeIndex < m_arrCaveData.Length && 0 == m_arrCaveData[pipeIndex])
		{
            m_oDependPipeElemMgr.CreateElement(EuSceneType.eu_scene_desert, pipeData.transform.parent, pipeId, pipeIndex);
		}
		
		CreateManualElem(pipeIndex);
	}

	/// <summary>
    /// 在无尽模式，为管道生成场景对象
    /// </summary>
	protected override void GenerateSceneElementInEndlessMode(int pipeIndex, int pipeId, ComponentData pipeData)
	{
		// Unlike level mode there is no null check here, so pipeData must be non-null.
		m_oObstacleMgr.CreateObstacle(pipeIndex, pipeId, pipeData.transform);
		
		if( CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
		{
			return;
		}

		// Endless mode passes flag 0 for every pipe, so each one gets ground and then the
		// depend-pipe props.
		CreatePalace(0, pipeIndex, pipeId, pipeData.gameObject);

		m_oDependPipeElemMgr.CreateElement(EuSceneType.eu_scene_desert, pipeData.transform.parent, pipeId, pipeIndex);
	}
	
	
	/// <summary>
    /// 创建场景元素
    /// </summary>
    /// <param name="arrLeft">管道左边数组</param>
    /// <param name="arrRight">管道右边数组</param>
    /// <param name="trsfrmPipe">管道组件</param>
    /// <param name="beginIndex">循环的开始索引</param>
    /// <param name="elemIndex">场景元素标识</param>
    /// <param name="indexOff">下次循环的索引偏移量</param>
    /// <param name="elemInPipe">该管道上的场景元素集合</param>
    /// <param name="heightOff">用于沿管道Y方向上的偏移(场景元素高度相关)</param>
	void CreateElement(Vector3[] arrLeft, Vector3[] arrRight, Transform trsfrmPipe, int beginIndex, int elemIndex, int indexOff, ElemInPipe elemInPipe, int heightOff)
    {
		// Walks indices beginIndex, beginIndex+indexOff and so on. beginIndex must be at least 1
		// because the forward direction reads arrLeft[i - 1], indexOff must be positive for the
		// loop to end, and arrRight must be at least as long as arrLeft.
		int arrLeftLength = arrLeft.Length;
        for(int i = beginIndex; i < arrLeftLength; i += indexOff)
        {
			Vector3 vtToRight = trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrRight[i]);
			Vector3 vtForward = (trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrLeft[i - 1])).normalized;
			Vector3 vtLeft = trsfrmPipe.TransformPoint(arrLeft[i]);
            Vector3 vtRight = trsfrmPipe.TransformPoint(arrRight[i]);

			// The pair is pushed outward past each edge by 60% of the left-minus-right vector.
			// With left (0,0,0) and right (10,0,0) that vector is (-10,0,0), so the left item
			// lands at (-6,0,0) and the right one at (16,0,0), both then raised by heightOff.
			Vector3 vtPaintToLeftOff = vtToRight * 0.6f;
			Vector3 vtLeftPos = vtLeft + vtPaintToLeftOff;
			vtLeftPos.y += heightOff;
			GameObject leftObj = CreateItem(elemIndex, vtLeftPos, vtForward, elemInPipe);
			// Opposite quarter turns about Y give the two sides mirrored facings; the parent is
			// set after placement, and assigning Transform.parent keeps the world pose.
			leftObj.transform.Rotate(Vector3.up, -270);
			leftObj.transform.parent = trsfrmPipe;

			Vector3 vtRightPos = vtRight - vtPaintToLeftOff;
			vtRightPos.y += heightOff;
			GameObject rightObj = CreateItem(elemIndex, vtRightPos, vtForward, elemInPipe);
			rightObj.transform.Rotate(Vector3.up, 270);
			rightObj.transform.parent = trsfrmPipe;
		}
	}

    /// <summary>
    /// 回收指定管道上创建的场景对象
    /// </summary>
	public override void RecoverSceneElement(int pipeIndex)
	{
		// Release order is props tracked by the depend manager, then what the base class tracks,
		// then obstacles; the null check covers small-phone scenes.
		if(null != m_oDependPipeElemMgr)
		{
			m_oDependPipeElemMgr.RecoverElement(pipeIndex);
		}
		
		base.RecoverSceneElement(pipeIndex);
		
		RecoverObstacle(pipeIndex);
	}
}
