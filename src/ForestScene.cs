/*
 * Builds the rainforest scene for each pipe: obstacles, ground and caves, depend-pipe props, and
 * randomly scattered trees, rocks, mushrooms and leaves beside the pipe. The builders walk the
 * pipe's left and right edge vertices. For each index CreateElem picks a prop kind by
 * divisibility, and a Create helper offsets it outward by a random multiple of the pipe width,
 * lowers it and adds it to an ElemInPipe through CreateItem. Each ElemInPipe is stored under its
 * pipe index in m_dictUsingAutoCreateElemInScene. Endless mode keeps lastFlag across calls to
 * detect runs of cave pipes.
 */
using System;
using UnityEngine;
/// <summary>
/// 雨林场景
/// </summary>
public class ForestScene : Scene
{
    GroundDependPipeElemMgr m_oDependPipeElemMgr; //上一个管道存在的场景元素对当前管道里的场景元素产生依赖
	/// <summary>
	/// Endless-mode state carried between consecutive calls: it is 1 while the preceding pipe was a
	/// cave pipe (id 10 or 14–16) and 0 otherwise, and it starts at 0.
	/// </summary>
	int lastFlag;
	
	/// <summary>
    /// 根据场景ID和设计关卡ID加载场景
    /// </summary>
    /// <param name="scenceTypeId">g_euSceneType</param>
    /// <param name="scenceLevelId">当前管道绑定到的关卡ID</param>
    /// <param name="arrCaveData">对应场景类型编辑出的且指定给当前场景的关卡配置数据，0不创建岩洞1创建岩洞</param>	
	public ForestScene(int scenceTypeId, int scenceLevelId, int[] arrCaveData) : base(scenceTypeId, scenceLevelId, arrCaveData)
	{
		Init();
	}
	
	/// <summary>
	/// 无尽模式
	/// </summary>
	public ForestScene()
	{
		Init();
		// The obstacle manager is created outside Init's small-phone check, so endless mode gets
		// obstacles on every configuration.
		m_oObstacleMgr = new EndlessModeObstacleMgr(EuSceneType.eu_scene_forest);
	}
	
	/// <summary>
    /// 初始化当前场景各成员
    /// </summary>
	private void Init()
    {
		// On small phones every pool, the depend manager and the flag delegate stay unassigned;
		// the generation overrides return under the same check first, and RecoverSceneElement
		// null-checks m_oDependPipeElemMgr.
		if( CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
		{
			return;
		}
		
        // The array positions are the indices the helpers below request: 0 leaves2, 1–2
        // close-range trees, 3–4 medium trees, 5 rock4, 6–7 dead trees, 8 mushroom and 9 falls.
        string[] arrPipeElemName = { "Scene/Forest/leaves2", "Scene/Forest/closeRangeTree1", "Scene/Forest/closeRangeTree2", "Scene/Forest/mediumTree", "Scene/Forest/mediumTree2", "Scene/Forest/rock4", "Scene/Forest/deadTree1", "Scene/Forest/deadTree2", "Scene/Forest/mushroom", "Scene/Forest/falls"};
        m_oAutoCreateSceneElemPool = new CScenePool(arrPipeElemName);
        Texture texPipeElemPlane = Resources.Load("Texture/prospect_tree") as Texture;
		m_oDependPipeElemMgr = new GroundDependPipeElemMgr(texPipeElemPlane);
		m_oGroundPool = new PipeGroundPool(EuSceneType.eu_scene_forest);
        m_oCavePool = new CavePool(EuSceneType.eu_scene_forest);
		// Routes m_dgCreateSceneElemByFlag to CreateCaveForest.
		m_dgCreateSceneElemByFlag = CreateCaveForest;
    }
	
	/// <summary>
    ///  每个不同类型的场景在创建场景元素时机依赖不同的条件，根据这个条件创建场景元素
    /// </summary>
    /// <param name="existFlag">依赖条件的值</param>
    private void CreateCaveForest(int existFlag, int index, int pipeId, GameObject pipe)
    {
        // Flag 1 adds a cave, and ground is created for every flag value, so a cave pipe gets
        // both.
        if(existFlag == 1)
        {
            m_oCavePool.CreateCave(index, pipeId, pipe.transform.position, pipe.transform.eulerAngles);
        }
		
		m_oGroundPool.CreateGround(index, pipeId, pipe.transform.position, pipe.transform.eulerAngles);
    }
	
	/// <summary>
    /// 加载当前场景文件数据
    /// </summary>
	public override void LoadFileData(string filePath)
	{
		SceneElemName pipeElemName = new SceneElemName();
        string[] aForestName =  pipeElemName.GetForest();
        for(int i = 0 ; i < aForestName.Length ; i++)
        {
            // Rewrites each bare name in place into a resource path, e.g. "mushroom" becomes
            // "Scene/Forest/mushroom".
            aForestName[i] = string.Format("Scene/Forest/{0}" , aForestName[i]);
        }
        m_oSceneFileDataElemMgr = new ScenePoolMgr(aForestName , filePath);
    } 

#region 从提示岩洞管道的2端生成场景元素
	//当前雨林的某个类型的管道是2端不通的(叫做环绕形) 
	private void SurroundPipeCreateTree(int pipeIndex, ComponentData pipeData, int pipeId)
	{
		ElemInPipe elemInPipe = new ElemInPipe();
		
		Transform trsfrmPipe = pipeData.transform;
		
		#region 创建中间效果用的树
		// Slot 6 is placed at the pipe's own world position and rotation, parented to the scene
		// root, and recorded with index 6 alongside the props made below.
		GameObject obj = m_oAutoCreateSceneElemPool.Pop(6); //合并
		obj.transform.position = trsfrmPipe.position;
		obj.transform.eulerAngles = trsfrmPipe.eulerAngles;
		obj.transform.parent = objSceneRoot.transform;
		
		elemInPipe.m_listUsingGameObject.Add( new Elem(6, obj) );
		#endregion
		
		Vector3[] arrLeft = pipeData.listVerticesLeft.ToArray();
		Vector3[] arrRight = pipeData.listVerticesRight.ToArray();

		// Only one side is ever enabled here, so CreateElem's random side choice never applies;
		// pipe 4 uses the right edge and every other id uses the left edge.
		bool bCreateLeftTree = true;
		bool bCreateRightTree = true;
		if(pipeId == 4) //向右生树
		{
			bCreateLeftTree = false;
		}
		else //==8 向左生树
		{
			bCreateRightTree = false;
		}
		int startIndex = 0;
		int arrLeftLength = arrLeft.Length;
		// Starts at 1 because the forward direction needs the previous left vertex; arrRight must
		// be at least as long as arrLeft.
		for(int i = 1; i < arrLeftLength; i++)
		{
			// toLeft is the left vertex minus the right one, so it points from the right edge
			// toward the left and its length is the pipe width there; the helpers scale it by
			// ForestElemOffDis to push props outward.
			Vector3 toLeft = trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrRight[i]);
			Vector3 forward = (trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrLeft[i - 1])).normalized;
			Vector3 leftPos = trsfrmPipe.TransformPoint(arrLeft[i]);
            Vector3 rightPos = trsfrmPipe.TransformPoint(arrRight[i]);

			// Past index 50 only two cases remain: even indices get a medium tree and odd
			// multiples of 3 call CreateFarTree. For example, 52 gets a medium tree, 51 calls
			// CreateFarTree and 53 gets nothing. Indices 1–50 use the general mix in CreateElem.
			if(i > 50)
			{
				if(i % 2 == 0)
				{
					CreateMediumTree(leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
				}
				else if(i % 3 == 0)
				{
					CreateFarTree(leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
				}
			}
			else
			{
				CreateElem(startIndex, i, leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
			}
		}
		
		AddToDict(pipeIndex, elemInPipe);
	}
	
	//当前雨林的某个类型的管道是横梁形
	private void BinaryPipeCreateTree(int pipeIndex, ComponentData pipeData)
	{
		ElemInPipe elemInPipe = new ElemInPipe();
		
		Transform trsfrmPipe = pipeData.transform;

		Vector3[] arrLeft = pipeData.listVerticesLeft.ToArray();
		Vector3[] arrRight = pipeData.listVerticesRight.ToArray();

		// The main edge starts with left-side props only; from index 30 on both sides are enabled,
		// and CreateElem then picks one side at random for each index. The flag is never reset
		// inside the loop.
		bool bCreateLeftTree = true;
		bool bCreateRightTree = false;
		int startIndex = 0;
		int arrLeftLength = arrLeft.Length;
		for(int i = 1; i < arrLeftLength; i++)
		{
			if(i > 29)
			{
				bCreateRightTree = true;
			}
			Vector3 toLeft = trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrRight[i]);
			Vector3 forward = (trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrLeft[i - 1])).normalized;
			Vector3 leftPos = trsfrmPipe.TransformPoint(arrLeft[i]);
            Vector3 rightPos = trsfrmPipe.TransformPoint(arrRight[i]);

			CreateElem(startIndex, i, leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		
		// The second vertex set mirrors the first: right side only up to index 29, then both sides
		// from index 30.
		bCreateLeftTree = false;
		bCreateRightTree = true;
		arrLeft = pipeData.otherVerticesLeft.ToArray();
		arrRight = pipeData.otherVerticesRight.ToArray();
		arrLeftLength = arrLeft.Length;
		for(int i = 1; i < arrLeftLength; i++)
		{
			if(i > 29)
			{
				bCreateLeftTree = true;
			}
			Vector3 toLeft = trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrRight[i]);
			Vector3 forward = (trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrLeft[i - 1])).normalized;
			Vector3 leftPos = trsfrmPipe.TransformPoint(arrLeft[i]);
            Vector3 rightPos = trsfrmPipe.TransformPoint(arrRight[i]);

			CreateElem(startIndex, i, leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		
		// This is keyed by the pipe index the caller passes. Add throws if that key is already
		// present.
		m_dictUsingAutoCreateElemInScene.Add(pipeIndex, elemInPipe);
	}

#endregion
	
	
	
    /// <summary>
    /// Decides what one vertex index gets. startIndex is 0 in every call here, so the startIndex
    /// &lt; posIndex tests always pass for indices from 1.
    /// </summary>
    private void CreateElem(int startIndex, int posIndex, Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe)
    {   
		Vector3 tmpLeft = leftPos;
		Vector3 tmpRight = rightPos;
		
		// With both sides enabled, a coin toss (int Range(0, 2) returns 0 or 1) keeps just one, so
		// this chain never places props on both sides at the same index.
		if(bCreateLeftTree && bCreateRightTree){
            int m = UnityEngine.Random.Range(0 , 2);   
            if(m == 1)
            {
                bCreateLeftTree = false;
            }
            else
            {
                bCreateRightTree = false;
            }
        }
		// The first match wins, in the order 11, 3, 7, 5, 4, 13. Index 33 gets a close tree rather
		// than a medium one, 35 a dead tree rather than a rock, 20 a rock, 26 a leaf, and 39 a
		// medium tree instead of a leaf.
		if(startIndex < posIndex && posIndex % 11 == 0)
		{
			CreateCloseTree(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		else if(startIndex < posIndex && posIndex % 3 == 0)
		{
			CreateMediumTree(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		else if( posIndex % 7 == 0)
		{
			//枯树
			CreateDeadTree(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		else if(posIndex % 5 == 0)
		{
			//岩石
			CreateRock(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		else if(posIndex % 4 == 0)
		{
			//蘑菇
			CreateMushroom(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		else if(posIndex % 13 == 0)
		{
			//叶子
			CreateLeaf(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		
		if(posIndex == 1) //在刚开始要创建场景，否则显示会由不树的穿帮问题
		{
			// Resetting both flags overrides any side restriction from the caller, so index 1 gets
			// a medium tree and a dead tree on each side, even on single-sided pipes.
			bCreateLeftTree = true;
			bCreateRightTree = true;
			CreateMediumTree(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
			CreateDeadTree(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
		else if(posIndex == 2)
		{
			// Index 2 adds a mushroom, a close tree and a rock on whichever side the coin toss or
			// the caller left enabled; neither index 1 nor index 2 matches the divisibility chain
			// above.
			CreateMushroom(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
			CreateCloseTree(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
			CreateRock(tmpLeft, tmpRight, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
		}
	}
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
		// A null pipe yields nothing, not even obstacles; for any other pipe, obstacles are built
		// before the small-phone check.
		if(null == pipeData)
        {
            return;
        }
		
		CreateObstacle(pipeIndex, pipeId, pipeData.transform);
		
		if( CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
		{
			return;
		}
		
		CreateCaveOrGround(pipeIndex, pipeId, pipeData.gameObject);
		
		// Manual elements come before the cave test below, so cave pipes still get them.
		CreateManualElem(pipeIndex);
		
		//其他管道配置的上一个场景需要创建岩洞，这个管道无创建场景元素
        if(GetCreateSceneElemFlagInLevelMode(pipeIndex) == 1)
        {
            return;
        }
		
		if(m_oDependPipeElemMgr != null)
		{
			m_oDependPipeElemMgr.CreateElement(EuSceneType.eu_scene_forest, pipeData.transform.parent, pipeId, pipeIndex);
		}
		
		// Ids 4 and 8 are the surround pipes and 10 is the beam pipe with two vertex sets; every
		// other id scatters props along both edges.
		if(pipeId == 4 || pipeId == 8)
		{
			SurroundPipeCreateTree(pipeIndex, pipeData, pipeId);
		}
		else if(pipeId == 10)
		{
			BinaryPipeCreateTree(pipeIndex, pipeData);
		}
		else
		{
			Transform trsfrmPipe = pipeData.transform;
			AddElemToContainer(
							trsfrmPipe, 
							pipeData.listVerticesLeft.ToArray(), 
							pipeData.listVerticesRight.ToArray(), 
							true, true, pipeIndex);
		}
	}

	/// <summary>
    /// 在无尽模式，为管道生成场景对象
    /// </summary>
	protected override void GenerateSceneElementInEndlessMode(int pipeIndex, int pipeId, ComponentData pipeData)
	{
		// There is no null check here, so pipeData must be non-null; obstacles are created on
		// every configuration.
		m_oObstacleMgr.CreateObstacle(pipeIndex, pipeId, pipeData.transform);
		
		if( CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
		{
			return;
		}
		
		int flag = 0;
		bool bAfterExistFlagCreateElem = false;
		// Ids 10 and 14–16 count as cave pipes, and only the first cave pipe of a consecutive run
		// sets bAfterExistFlagCreateElem. For example, ids 3, 14, 15, 2, 10 give lastFlag 0, 1, 1,
		// 0, 1, and only the 14 and 10 pipes get the falls below.
		if( (pipeId >= 14 && pipeId <= 16) || (pipeId == 10) )
		{
			flag = 1;
			if(lastFlag == 0)
			{
				lastFlag = 1;
				bAfterExistFlagCreateElem = true;
			}
		}
		else
		{
			lastFlag = 0;
		}
		// Cave pipes get a cave plus ground; other pipes get ground only.
		CreateCaveForest(flag, pipeIndex, pipeId, pipeData.gameObject);
		
		// Non-cave pipes follow the same prop path as level mode.
		if(flag == 0)
		{
			if(m_oDependPipeElemMgr != null)
			{
				m_oDependPipeElemMgr.CreateElement(EuSceneType.eu_scene_forest, pipeData.transform.parent, pipeId, pipeIndex);
			}
			
			if(pipeId == 4 || pipeId == 8)
			{
				SurroundPipeCreateTree(pipeIndex, pipeData, pipeId);
			}
			else if(pipeId == 10)
			{
				BinaryPipeCreateTree(pipeIndex, pipeData);
			}
			else
			{
				Transform trsfrmPipe = pipeData.transform;
				AddElemToContainer(
								trsfrmPipe, 
								pipeData.listVerticesLeft.ToArray(), 
								pipeData.listVerticesRight.ToArray(), 
								true, true, pipeIndex);
			}
		}
		else
		{
			// Later pipes in a cave run get only the cave and the ground.
			if(!bAfterExistFlagCreateElem)
			{
				return;
			}
			
			// The pipe's parent must have a child named PosMid0, and the falls prefab in slot 9 a
			// child named PosMid1.
			Transform ts = pipeData.transform.parent.FindChild("PosMid0");
			
			ElemInPipe elemInPipe = new ElemInPipe();
			
			GameObject objClone = m_oAutoCreateSceneElemPool.Pop( 9);
			elemInPipe.m_listUsingGameObject.Add( new Elem(9, objClone) );
			Transform posTransform;

            // Aligns the falls by its PosMid1 anchor rather than by its pivot. The anchor is
            // detached and made the clone's parent, then moved onto PosMid0. The clone follows it
            // because assigning Transform.parent keeps the world pose and the clone's local offset
            // stays fixed.
            posTransform = objClone.transform.FindChild("PosMid1");
			posTransform.parent = null;
			objClone.transform.parent = posTransform;

            posTransform.transform.position = ts.position;
			posTransform.rotation = ts.rotation;
			
			// The hierarchy is then restored: the clone is detached, the anchor goes back under
			// it, and the clone moves under the scene root, all without changing world poses.
			objClone.transform.parent = null;
			posTransform.parent = objClone.transform;
			objClone.transform.parent = objSceneRoot.transform;
			
			AddToDict(pipeIndex, elemInPipe);
		}
	}
	
	
	/// <summary>
    /// 向场景元素容器中加入当前管道的场景元素
    /// </summary>
    /// <param name="trsfrmPipe">管道的组件</param>
    /// <param name="arrLeft">管道左边顶点数据</param>
    /// <param name="arrRight">管道右边顶点数据</param>
    /// <param name="bCreateLeftTree">若条件满足是否创建左边的树木</param>
    /// <param name="bCreateRightTree">若条件满足是否创建右边的树木</param>
    /// <param name="pipeIndex">当前管道的索引</param>
    private void AddElemToContainer(Transform trsfrmPipe, Vector3[] arrLeft, Vector3[] arrRight, bool bCreateLeftTree, bool bCreateRightTree, int pipeIndex)
    {
        ElemInPipe elemInPipe = new ElemInPipe();
		
		int startIndex = 0;
		int arrLeftLength = arrLeft.Length;
        // Both flags arrive true from the callers, so each index gets props on one randomly chosen
        // side; the walk starts at 1 for the forward direction.
        for(int i = 1; i < arrLeftLength; i++)
        {
			Vector3 toLeft = trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrRight[i]);
			Vector3 forward = (trsfrmPipe.TransformPoint(arrLeft[i]) - trsfrmPipe.TransformPoint(arrLeft[i - 1])).normalized;
			Vector3 leftPos = trsfrmPipe.TransformPoint(arrLeft[i]);
            Vector3 rightPos = trsfrmPipe.TransformPoint(arrRight[i]);
			
			CreateElem(startIndex, i, leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe);
        }

        AddToDict(pipeIndex, elemInPipe);
    }

    private void AddToDict(int pipeIndex, ElemInPipe elemInPipe)
    {
        // Dictionary.Add throws ArgumentException if this pipe index already has an entry, so a
        // pipe can be generated only once while its entry remains.
        m_dictUsingAutoCreateElemInScene.Add(pipeIndex, elemInPipe);
    }

    //rock
    private void CreateRock(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe)
    {
        // Zeroing y keeps the facing direction handed to CreateItem horizontal, even on sloped
        // stretches of pipe.
        forward.y = 0;
		
        int itemIndex = 5;     
        if(bCreateLeftTree)
        {  
            // The outward offset is a multiple of the unnormalized toLeft, i.e. of the pipe width:
            // at width 10 a rock sits 15 to 40 units beyond the left edge, then 2 to 3 units
            // lower.
            Vector3 Lpos = leftPos + toLeft * ForestElemOffDis(EuForestElem.eu_forest_rock);
            Lpos.y += UnityEngine.Random.Range(-3f , -2f);
            GameObject Lobj = CreateItem(itemIndex, Lpos, forward, elemInPipe);
            // The int overload excludes its maximum, so the yaw is 0 to 159 degrees.
            Lobj.transform.Rotate( Vector3.up,UnityEngine.Random.Range( 0, 160) );
        }

        if(bCreateRightTree)
        {
            // Subtracting toLeft moves the rock outward past the right edge.
            Vector3 Rpos = rightPos + -toLeft * ForestElemOffDis(EuForestElem.eu_forest_rock);
            Rpos.y += UnityEngine.Random.Range(-3f , -2f);
            GameObject Robj = CreateItem(itemIndex, Rpos, forward, elemInPipe);
            Robj.transform.Rotate(Vector3.up,UnityEngine.Random.Range( 0, 160) );
        }
    }

    private float ForestElemOffDis(EuForestElem euForestElem)
    {
        // The default of 1 covers any other enum value. The float ranges include both ends, but
        // the medium-tree case passes ints, so it yields only 3 or 4.
        float fDis = 1;
        switch(euForestElem)
        {
            case EuForestElem.eu_forest_closetree:
                fDis = UnityEngine.Random.Range(1.5f , 4.5f);
                break;
            case EuForestElem.eu_forest_mediumtree:
                fDis = UnityEngine.Random.Range(3 , 5);
                break;
            case EuForestElem.eu_forest_deadtree:
                fDis = UnityEngine.Random.Range(2.5f , 5f);
                break;
            case EuForestElem.eu_forest_rock:
                fDis = UnityEngine.Random.Range(1.5f , 4f);
                break;
            case EuForestElem.eu_forest_leaf:
                fDis = UnityEngine.Random.Range(1f, 1.5f);
                break;
            case EuForestElem.eu_forest_mushroom:
                fDis = UnityEngine.Random.Range(1.3f, 2.5f);
                break;
        }

        return fDis;
    }
    //leaf 
    private void CreateLeaf(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe)
    {
        forward.y = 0;
		
        Vector3 posLeaf = leftPos;
        bool IsLeft = true;
        // Ignores both side flags. A coin toss puts the single leaf, from slot 0, either 1 to 1.5
        // widths outside the right edge or exactly one width outside the left edge.
        if(UnityEngine.Random.Range(0, 2) == 1)
        {
            posLeaf = rightPos - toLeft * ForestElemOffDis(EuForestElem.eu_forest_leaf);             
            IsLeft = false;
        }
        else
        {
            posLeaf = posLeaf + toLeft * 1;     
        }

        GameObject LeafObj = CreateItem(0, posLeaf, forward, elemInPipe);
        if(IsLeft)
        {
            // Only the left-side leaf is turned 180 degrees about Y.
            LeafObj.transform.Rotate(Vector3.up ,180);
        }
    }
    //closetree
    private void CreateCloseTree(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe)
    {
		if( CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
		{
			return;
		}
		
        forward.y = 0;
        // Close trees take slot 1 or 2, and the slot is drawn again for the right side, so the two
        // sides can differ.
        int itemIndex = UnityEngine.Random.Range(1, 3);
        if(bCreateLeftTree)
        {  
            Vector3 Lpos = leftPos + toLeft * ForestElemOffDis(EuForestElem.eu_forest_closetree);     
            Lpos.y += UnityEngine.Random.Range(-3f , -2f);
            GameObject Lobj = CreateItem(itemIndex, Lpos, forward, elemInPipe);
            // The yaw is 90 to 159 degrees because the int maximum is excluded.
            Lobj.transform.Rotate(Vector3.up, UnityEngine.Random.Range( 90, 160) );
        }

        if(bCreateRightTree)
        {
            itemIndex = UnityEngine.Random.Range(1, 3);
            Vector3 Rpos = rightPos + -toLeft * ForestElemOffDis(EuForestElem.eu_forest_closetree);
            Rpos.y += UnityEngine.Random.Range(-3f , -2f);
            GameObject Robj = CreateItem(itemIndex, Rpos, forward, elemInPipe);
            Robj.transform.Rotate(Vector3.up, UnityEngine.Random.Range( 90, 160) );
        }
    }
    //mediumtree
    private void CreateMediumTree(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe)
    {
		if( CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
		{
			return;
		}
		
        forward.y = 0;
        // Medium trees use slot 3 or 4 and sit 3 or 4 widths out and 6 units lower, with fixed
        // yaws of 290 on the left and -22 on the right.
        int itemIndex = UnityEngine.Random.Range(3, 5);
        if(bCreateLeftTree)
        {  
            Vector3 Lpos = leftPos + toLeft * ForestElemOffDis(EuForestElem.eu_forest_mediumtree);  
            Lpos.y += -6;
            GameObject Lobj = CreateItem(itemIndex, Lpos, forward, elemInPipe);
            Lobj.transform.Rotate(Vector3.up, 290);
        }

        if(bCreateRightTree)
        {
            itemIndex = UnityEngine.Random.Range(3, 5);
            Vector3 Rpos = rightPos + -toLeft * ForestElemOffDis(EuForestElem.eu_forest_mediumtree);    
            Rpos.y += -6;
            GameObject Robj = CreateItem(itemIndex, Rpos, forward, elemInPipe);
            Robj.transform.Rotate(Vector3.up, -22);
        }
    }
    //fartree
    private void CreateFarTree(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe)
    {
    }
    //mushroom
    private void CreateMushroom(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe)
    {
        // Mushrooms always use slot 8 and sit 2 units down; the right side negates its random yaw
        // of 0 to 119 to mirror the left.
        int itemIndex = 8;

        if(bCreateLeftTree)
        {  
            Vector3 Lpos = leftPos + toLeft * ForestElemOffDis(EuForestElem.eu_forest_mushroom) ;  
            Lpos.y += -2;
            GameObject Lobj = CreateItem(itemIndex, Lpos, forward, elemInPipe);
            Lobj.transform.Rotate(Vector3.up, UnityEngine.Random.Range( 0, 120) );
        }

        if(bCreateRightTree)
        {
            Vector3 Rpos = rightPos + -toLeft * ForestElemOffDis(EuForestElem.eu_forest_mushroom);       
            Rpos.y += -2;
            GameObject Robj = CreateItem(itemIndex, Rpos, forward, elemInPipe);
            Robj.transform.Rotate( Vector3.up, -UnityEngine.Random.Range( 0, 120) );
        }
    }
    //deadtree
    private void CreateDeadTree(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe)
    {
        // Dead trees use slot 6 or 7, with one choice shared by both sides, and sit 2.5 to 5
        // widths out and 2 units down; the yaw is 0 to 179, negated on the right.
        int itemIndex = UnityEngine.Random.Range(6 , 8);
        if(bCreateLeftTree)
        {  
            Vector3 Lpos = leftPos + toLeft * ForestElemOffDis(EuForestElem.eu_forest_deadtree) ; 
            Lpos.y += -2;
            GameObject Lobj = CreateItem(itemIndex, Lpos, forward, elemInPipe);
            Lobj.transform.Rotate(Vector3.up, UnityEngine.Random.Range(0, 180) );
        }

        if(bCreateRightTree)
        {
            Vector3 Rpos = rightPos + -toLeft * ForestElemOffDis(EuForestElem.eu_forest_deadtree); 
            Rpos.y += -2;
            GameObject Robj = CreateItem(itemIndex, Rpos, forward, elemInPipe);       
            Robj.transform.Rotate(Vector3.up ,  -UnityEngine.Random.Range( 00 , 180) ); 
        }
    }

    /// <summary>
    /// 回收指定管道上创建的场景对象
    /// </summary>
	public override void RecoverSceneElement(int pipeIndex)
	{
		// Releases depend-pipe props, then base-class elements, then obstacles; the null check
		// covers small-phone scenes.
		if(null != m_oDependPipeElemMgr)
		{
			m_oDependPipeElemMgr.RecoverElement(pipeIndex);
		}
		
		base.RecoverSceneElement(pipeIndex);
		
		RecoverObstacle(pipeIndex);
	}
}
