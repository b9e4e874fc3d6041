/*
 * Builds and removes the glacier scenery for each pipe segment: a snowfield ground piece or a cave
 * chosen by a per-pipe flag, obstacles, ground-dependent elements, and pooled rocks and pine trees
 * scattered along the pipe's left and right edge vertices. The base class sends
 * GenerateSceneElement to the level-mode or endless-mode method, depending on which constructor
 * ran. Both paths pick a flag and call CreateRifterSnowfield, and only for flag 2 go on to place
 * scenery through SurroundPipeCreateTree, BinaryPipeCreateTree or AddElemToContainer. Each placed
 * rock or tree is recorded in an ElemInPipe under its pipe index so that RecoverSceneElement can
 * return it to the pool.
 */
using UnityEngine;

public class GlacierScene : Scene 
{
	/// <summary>
	/// Null when the level constructor returns early on the small-phone configuration;
	/// RecoverSceneElement checks for that.
	/// </summary>
	private GroundDependPipeElemMgr m_oDependPipeElemMgr ;
	/// <summary>
	/// Pool used only by LoadFileData; it is created only by the level constructor, and not on
	/// small phones.
	/// </summary>
	protected CScenePool m_oManualCreateSceneElemPool ;
	
	public GlacierScene(int scenceTypeId, int scenceLevelId, int[] arrCavedata)
		:base(scenceTypeId, scenceLevelId, arrCavedata)
	{
		// On small phones nothing past the base constructor runs, so no pools, ground, cave or
		// flag handler exist; the level-mode generator and LoadFileData stop early under the same
		// check.
		if(CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone )
		{
			return;
		}
		Init();
		// Each id becomes a Resources path under Scene/Glacier/, so the pool index read by
		// LoadFileData is that id's position in this array.
		string[] arrSceneElemId = SceneMgr.GetSceneElem(EuSceneType.eu_scene_glacier_jokul) ;
		string[] arrPrefabPath = new string[arrSceneElemId.Length] ;
		for(int i = 0 ; i < arrSceneElemId.Length ; i ++)
		{
			arrPrefabPath[i] = "Scene/Glacier/" + arrSceneElemId[i] ;
		}
		m_oManualCreateSceneElemPool = new CScenePool(arrPrefabPath) ;
	}
	/// <summary>
	/// Endless-mode constructor: the base sets the endless generator, and the obstacle manager is
	/// created here rather than from a level file.
	/// </summary>
	public GlacierScene()
	{
		Init();
		m_oObstacleMgr = new EndlessModeObstacleMgr(EuSceneType.eu_scene_glacier_jokul) ;
	}
	/// <summary>
	/// Shared setup for both constructors. The order of this array fixes the auto pool indices: 0
	/// and 1 are rocks, 2 and 3 pine trees, which is why CreateRock rolls Range(0, 2) and
	/// CreateTree rolls Range(2, 4).
	/// </summary>
	public void Init()
	{
		string[] arrPrefabPath = new string[]{"Scene/Glacier/rock1", "Scene/Glacier/rock2" 
											,"Scene/Glacier/pine_tree1", "Scene/Glacier/pine_tree2"  } ;
		m_oAutoCreateSceneElemPool = new CScenePool(arrPrefabPath) ;
		Texture text = Resources.Load("Texture/prospect_tree_snow") as Texture ;
		if(null == text)
		{
			Debug.Log("null");
		}
		m_oDependPipeElemMgr = new GroundDependPipeElemMgr(text) ;
		
		m_oGroundPool = new PipeGroundPool(EuSceneType.eu_scene_glacier_jokul) ;
		m_oCavePool = new CavePool(EuSceneType.eu_scene_glacier_jokul) ;
		// Registers the flag handler that the base CreateCaveOrGround calls.
		m_dgCreateSceneElemByFlag = CreateRifterSnowfield ;
	}
	
	/// <summary>
	/// Flag 2 places a snowfield ground piece and flag 1 a cave, using the pipe's position and
	/// rotation; any other flag, such as the -1 for a pipe outside the cave data, places nothing.
	/// </summary>
	void CreateRifterSnowfield(int existFlag, int index, int pipeId, GameObject pipe)
	{
		if(  2 == existFlag )
		{
			m_oGroundPool.CreateSnowfield( index, pipeId, pipe.transform.position, pipe.transform.eulerAngles ) ;
		}
		else if( 1 == existFlag )
		{		
			m_oCavePool.CreateCave( index, pipeId, pipe.transform.position, pipe.transform.eulerAngles ) ;
		}			
	}
	//文件加载元素
	public override void LoadFileData(string filePath)
	{
		if(CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone )
		{
			return;
		}
		TextAsset text = Resources.Load( filePath ) as TextAsset ;
		if(null == text)
		{
			return ;
		}
		string sData = text.text ;
		text = null ;
		// Records are split on '|' and fields on ','. The loop stops before the last piece, so
		// each record must end in '|'. Each record holds a pool index, then position, Euler angles
		// and scale as three floats each.
		var arrData = sData.Split('|') ;
		for(int i = 0, iCountLenth = arrData.Length - 1 ; i < iCountLenth; i ++)
		{
			var arrContent = arrData[i].Split(',') ;
			// A null pop ends the whole load, so the remaining records are not placed.
			GameObject objOp = m_oManualCreateSceneElemPool.Pop( ConvertType.ToInt(arrContent[0]) ) ;
			if( null == objOp )
			{
				Debug.Log("elel is null") ;
				return;
			}
			objOp.transform.parent = objSceneRoot.transform ;
			Vector3 pos = new Vector3( ConvertType.ToFloat(arrContent[1]), ConvertType.ToFloat(arrContent[2]), ConvertType.ToFloat(arrContent[3]) ) ;
			Vector3 forward = new Vector3( ConvertType.ToFloat(arrContent[4]), ConvertType.ToFloat(arrContent[5]), ConvertType.ToFloat(arrContent[6]) ) ;		
			Vector3 scale = new Vector3( ConvertType.ToFloat(arrContent[7]), ConvertType.ToFloat(arrContent[8]), ConvertType.ToFloat(arrContent[9]) ) ;
			// Position and eulerAngles are world values, while scale is applied as local scale
			// under the scene root.
			objOp.transform.position = pos ;
			objOp.transform.eulerAngles = forward ;
			objOp.transform.localScale = scale;
		}
	}
	
	#region 创建场景元素
	public override void GenerateSceneElement(int pipeIndex, int pipeId,  ComponentData pipeData)
	{
		// Delegate set by the base constructor: level mode for the parameterized constructor,
		// endless mode for the parameterless one.
		m_dgGenerateSceneElement(pipeIndex, pipeId, pipeData) ;		
	}
	
	protected override void GenerateSceneElementInLevelMode(int pipeIndex, int pipeId, ComponentData pipeData)
	{
		if(null == pipeData)
		{
			return ;
		}
		// Obstacles are created even on small phones; only the scenery after this point is
		// skipped.
		CreateObstacle( pipeIndex, pipeId, pipeData.transform ) ;	
		if(CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone )
		{
			return;
		}		
		CreateCaveOrGround(pipeIndex, pipeId, pipeData.gameObject) ;		
		//雪坑创建树
		if( 2 != GetCreateSceneElemFlagInLevelMode(pipeIndex) )
		{
			return ;
		}
		// Reached only for snowfield pipes (flag 2). Pipe ids 4 and 8 get the surround layout, 10
		// the two-set layout, and every other id gets both edges through AddElemToContainer.
		m_oDependPipeElemMgr.CreateElement(EuSceneType.eu_scene_glacier_jokul, pipeData.transform.parent, pipeId, pipeIndex);
		if(pipeId == 4 || pipeId == 8)
		{
			SurroundPipeCreateTree(pipeIndex, pipeData, pipeId) ;
		}
		else if(pipeId == 10)
		{
			BinaryPipeCreateTree(pipeIndex, pipeData) ;
		}
		else
		{
			Transform trsfrmPipe = pipeData.transform ;		
			AddElemToContainer(trsfrmPipe, pipeData.listVerticesLeft.ToArray(), pipeData.listVerticesRight.ToArray()
										,true, true, pipeIndex) ;
		}		
	}
	
	protected override void GenerateSceneElementInEndlessMode(int pipeIndex, int pipeId,  ComponentData pipeData)
	{
		// Called directly, relying on the endless constructor having created the obstacle manager.
		m_oObstacleMgr.CreateObstacle( pipeIndex, pipeId, pipeData.transform ) ;	
		// Endless mode has no cave data, so the flag is fixed here: 2 (snowfield) by default and 1
		// (cave) when the condition below holds.
		int flag = 2 ;
		if(pipeId == 14 && pipeId <= 17)
		{
			flag = 1 ;
		}
		CreateRifterSnowfield(flag, pipeIndex, pipeId, pipeData.gameObject) ;
		//雪坑创建树
		if( 2 != flag )
		{
			return ;
		}
		// From here the endless path matches the level path: ground-dependent elements first, then
		// trees chosen by pipe id.
		m_oDependPipeElemMgr.CreateElement(EuSceneType.eu_scene_glacier_jokul, pipeData.transform.parent, pipeId, pipeIndex);
		if(pipeId == 4 || pipeId == 8)
		{
			SurroundPipeCreateTree(pipeIndex, pipeData, pipeId) ;
		}
		else if(pipeId == 10)
		{
			BinaryPipeCreateTree(pipeIndex, pipeData) ;
		}
		else
		{
			Transform trsfrmPipe = pipeData.transform ;	
			AddElemToContainer(trsfrmPipe, pipeData.listVerticesLeft.ToArray(), pipeData.listVerticesRight.ToArray()
										,true, true, pipeIndex) ;
		}
	}
	
	//----------------------surround pipe create tree-----------------
	void SurroundPipeCreateTree(int pipeIndex, ComponentData pipeData, int pipeId )
	{
		// Places one random rock at the pipe origin, then a rock or tree per edge vertex pair on
		// the single side enabled by the pipe id, all in one ElemInPipe stored under pipeIndex.
		ElemInPipe elemInPipe = new ElemInPipe() ;
		Transform trsfrmPipe = pipeData.transform ;
		
		// The int Range returns 0 or 1, so this is always a rock prefab. It is added to elemInPipe
		// directly, so it is recovered with the rest.
		int itemIndex = UnityEngine.Random.Range(0, 2);
		GameObject obj = m_oAutoCreateSceneElemPool.Pop( itemIndex ) ;
		obj.transform.position = trsfrmPipe.position ;
		obj.transform.eulerAngles = trsfrmPipe.eulerAngles ;
		obj.transform.parent = objSceneRoot.transform ;
		elemInPipe.m_listUsingGameObject.Add( new Elem(itemIndex, obj) ) ;
		
		Vector3[] arrPosLeft = pipeData.listVerticesLeft.ToArray() ;
		Vector3[] arrPosRight = pipeData.listVerticesRight.ToArray() ;
		bool bCreateLeftTree = true ;
		bool bCreateRightTree = true ;
		// Id 4 keeps only bCreateLeftTree set and any other id keeps only bCreateRightTree set, so
		// CreateElem's coin flip never applies here.
		if( 4 == pipeId )
		{
			bCreateRightTree = false ;
		}
		else
		{	
			bCreateLeftTree = false ;
		}
		// Starts at 1 because forward needs the previous left vertex. The vertices are pipe-local
		// and are converted with TransformPoint.
		for(int i = 1, iCountLenth = arrPosLeft.Length ; i < iCountLenth; i ++)
		{
			// Runs from the right edge to the left edge at full pipe width and is not normalized,
			// so the offsets in CreateRock and CreateTree scale with the width.
			Vector3 rightLeftVector = trsfrmPipe.TransformPoint( arrPosLeft[i] ) - trsfrmPipe.TransformPoint( arrPosRight[i] ) ;
			Vector3 forward = trsfrmPipe.TransformPoint( arrPosLeft[i] ) - trsfrmPipe.TransformPoint( arrPosLeft[i-1] ) ;
			forward = forward.normalized; 
			Vector3 leftPos = trsfrmPipe.TransformPoint( arrPosLeft[i] ) ;
			Vector3 rightPos = trsfrmPipe.TransformPoint( arrPosRight[i] ) ;
			// Past index 50 the pattern thins: even indices get a rock, odd multiples of 3 a tree,
			// the rest nothing (52 rock, 51 tree, 53 nothing). Up to 50, CreateElem decides.
			if(i > 50)
			{
				if(i % 2 == 0)
				{
					CreateRock(leftPos, rightPos, bCreateRightTree, bCreateLeftTree, rightLeftVector, forward, elemInPipe) ;
				}
				else if(i % 3 == 0)
				{
					CreateTree(leftPos, rightPos, bCreateRightTree, bCreateLeftTree, rightLeftVector, forward, elemInPipe) ;
				}
			}
			else
			{
				CreateElem(0, i, leftPos, rightPos, bCreateRightTree, bCreateLeftTree, rightLeftVector, forward, elemInPipe) ;
			}
		}
		// Dictionary.Add throws if pipeIndex is already present, so a pipe must be recovered
		// before it is generated again.
		m_dictUsingAutoCreateElemInScene.Add(pipeIndex, elemInPipe) ;	
	}
	//------------------binary pipe create tree---------------
	void BinaryPipeCreateTree(int pipeIndex, ComponentData pipeData )
	{
		// Walks two vertex sets, the main left/right lists and then
		// otherVerticesLeft/otherVerticesRight, each like AddElemToContainer with startIndex 0.
		ElemInPipe elemInPipe = new ElemInPipe() ;
		Transform trsfrmPipe = pipeData.transform ;		
		Vector3[] arrPosLeft = pipeData.listVerticesLeft.ToArray() ;
		Vector3[] arrPosRight = pipeData.listVerticesRight.ToArray() ;		
		// Only bCreateRightTree starts set; after index 29 both are set, and CreateElem then picks
		// one side at random per index.
		bool bCreateLeftTree = false ;
		bool bCreateRightTree = true;
		int iWhich = 0 ;
		int iSizeX = arrPosLeft.Length;
		for(int i = 1; i < iSizeX; i ++)
		{
			if(i > 29)
			{
				bCreateLeftTree = true ;
			}
			Vector3 rightLeftVector = trsfrmPipe.TransformPoint( arrPosLeft[i] ) - trsfrmPipe.TransformPoint( arrPosRight[i] ) ;
			Vector3 forward = trsfrmPipe.TransformPoint( arrPosLeft[i] ) - trsfrmPipe.TransformPoint( arrPosLeft[i-1] ) ;
			forward = forward.normalized;
			Vector3 leftPos = trsfrmPipe.TransformPoint( arrPosLeft[i] ) ;
			Vector3 rightPos = trsfrmPipe.TransformPoint( arrPosRight[i] ) ;
			CreateElem(iWhich, i, leftPos, rightPos, bCreateRightTree, bCreateLeftTree, rightLeftVector, forward, elemInPipe) ;
			
		}		
		// The second set mirrors the first: only bCreateLeftTree at first, both after index 29.
		// Both sets share one ElemInPipe.
		bCreateRightTree = false;
		bCreateLeftTree = true;
		arrPosLeft = pipeData.otherVerticesLeft.ToArray() ;
		arrPosRight = pipeData.otherVerticesRight.ToArray() ;
		iSizeX = arrPosLeft.Length;
		for(int i = 1; i < iSizeX; i ++)
		{
			if(i > 29)
			{
				bCreateRightTree = true ;
			}
			Vector3 rightLeftVector = trsfrmPipe.TransformPoint( arrPosLeft[i] ) - trsfrmPipe.TransformPoint( arrPosRight[i] ) ;
			Vector3 forward = trsfrmPipe.TransformPoint( arrPosLeft[i] ) - trsfrmPipe.TransformPoint( arrPosLeft[i-1] ) ;
			forward = forward.normalized;
			Vector3 leftPos = trsfrmPipe.TransformPoint( arrPosLeft[i] ) ;
			Vector3 rightPos = trsfrmPipe.TransformPoint( arrPosRight[i] ) ;
			CreateElem(iWhich, i, leftPos, rightPos, bCreateRightTree, bCreateLeftTree, rightLeftVector, forward, elemInPipe) ;
		}
		m_dictUsingAutoCreateElemInScene.Add(pipeIndex, elemInPipe) ;			
	}
	void CreateElem(int startIndex, int posIndex, Vector3 leftPos, Vector3 rightPos
										, bool bCreateLeftTree, bool bCreateRightTree
										, Vector3 toLeft, Vector3 forward
										, ElemInPipe elemInPipe )
	{
		// With both sides enabled a coin flip keeps one, so each index uses at most one side,
		// except posIndex 1 below, which forces both.
		if(bCreateLeftTree && bCreateRightTree)
		{
			int irandSeed = UnityEngine.Random.Range(0, 2) ;
			if( 1 == irandSeed )
			{
				bCreateLeftTree = false ;
			}
			else
			{
				bCreateRightTree = false ;
			}
		}
		//rand创建岩石
		if(startIndex < posIndex && (posIndex % 11 == 0) )
		{
			// The checks run in order, so a multiple of 11 gets a rock even when it is also a
			// multiple of 7: 77 gives a rock, 14 a tree, 1 trees on both sides, 2 a tree and a
			// rock, 3 nothing.
			CreateRock(leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe) ;
		}
		else if( posIndex % 7 == 0)
		{
			CreateTree(leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe) ;
		}
		else if(posIndex == 1)
		{
			bCreateLeftTree = true ;
			bCreateRightTree = true ;
			CreateTree(leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe) ;
		}
		else if(posIndex == 2)
		{
			CreateTree(leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe) ;
			CreateRock(leftPos, rightPos, bCreateLeftTree, bCreateRightTree, toLeft, forward, elemInPipe) ;
		}	
	}
	
	void AddElemToContainer(Transform trsfrmPipe, Vector3[] arrLeft, Vector3[] arrRight
										,bool bCreateLeftTree, bool bCreateRightTree, int pipeIndex )
	{
		// Calls CreateElem for each vertex pair from index 1; with both flags true, each index
		// gets one side by coin flip, apart from index 1.
		ElemInPipe elemInPipe = new ElemInPipe() ;
		//创建树
		int iSizeX = arrLeft.Length;
		int iStartIndex = 0 ;
		for(int i = 1; i < iSizeX; i ++)
		{
			Vector3 rightLeftVector = trsfrmPipe.TransformPoint( arrLeft[i] ) - trsfrmPipe.TransformPoint( arrRight[i] ) ;
			Vector3 forward = trsfrmPipe.TransformPoint( arrLeft[i] ) - trsfrmPipe.TransformPoint( arrLeft[i-1] ) ;
			forward = forward.normalized;
			Vector3 leftPos = trsfrmPipe.TransformPoint( arrLeft[i] ) ;
			Vector3 rightPos = trsfrmPipe.TransformPoint( arrRight[i] ) ;
			CreateElem(iStartIndex, i, leftPos, rightPos, bCreateLeftTree
							, bCreateRightTree, rightLeftVector, forward, elemInPipe ) ;
		}
		m_dictUsingAutoCreateElemInScene.Add(pipeIndex, elemInPipe) ;
	}
	
	/// <summary>
	/// Random multiplier for the right-to-left vector: 2 to 3 for rocks, 3 to 5 for trees, 1 for
	/// any other value.
	/// </summary>
	float GlacierElemOffDis(EuGalacierElem euElem)
	{
		switch(euElem)
		{
		case EuGalacierElem.eu_galacier_rock:
			return UnityEngine.Random.Range(2.0f, 3.0f);
		case EuGalacierElem.eu_galacier_tree:
			return UnityEngine.Random.Range(3.0f, 5.0f);
		}
		return 1.0f ;
	}
	
	void CreateRock(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe )
	{
		// Zeroing y before CreateItem assigns transform.forward keeps rocks upright on sloped
		// pipes.
		forward.y = 0 ;
		int itemIndex = UnityEngine.Random.Range(0, 2);
		if(bCreateLeftTree)
		{
			// Example: with edges 4 units apart and a multiplier of 2.5, the rock lands 10 units
			// beyond the left edge, then 2 to 3 units lower.
			Vector3 rockleftPos = leftPos + toLeft * GlacierElemOffDis(EuGalacierElem.eu_galacier_rock) ;
			rockleftPos.y += UnityEngine.Random.Range(-3.0f,-2.0f) ;
			GameObject obj = CreateItem(itemIndex, rockleftPos, forward, elemInPipe) ;
			// The int Range gives a yaw of 90 to 159 degrees about the rock's local up axis.
			obj.transform.Rotate(Vector3.up, UnityEngine.Random.Range(90, 160) ) ;
		}
		if(bCreateRightTree)
		{
			// Rerolled so the right rock can use a different prefab from the left one.
			itemIndex = UnityEngine.Random.Range(0, 2);
			Vector3 rockRightPos = rightPos + (-toLeft) * GlacierElemOffDis(EuGalacierElem.eu_galacier_rock) ;
			rockRightPos.y += UnityEngine.Random.Range(-3.0f,-2.0f) ;
			GameObject obj = CreateItem(itemIndex, rockRightPos, forward, elemInPipe) ;	
			obj.transform.Rotate(Vector3.up, UnityEngine.Random.Range(90, 160) ) ;
		}
	}
	
	void CreateFarTree(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe )
	{
	}
	
	void CreateTree(Vector3 leftPos, Vector3 rightPos, bool bCreateLeftTree, bool bCreateRightTree, Vector3 toLeft, Vector3 forward, ElemInPipe elemInPipe )
	{
		// Yields 2 or 3, the two pine tree prefabs.
		int itemIndex = UnityEngine.Random.Range(2, 4);
		if(bCreateLeftTree)
		{
			Vector3 leftTreePos = leftPos + toLeft * GlacierElemOffDis(EuGalacierElem.eu_galacier_tree) ;
			leftTreePos.y += -2.0f ;
			GameObject obj = CreateItem(itemIndex, leftTreePos, forward, elemInPipe) ;
			// Yaw of 0 to 179 degrees; the right tree below turns by the negated amount.
			obj.transform.Rotate(Vector3.up, UnityEngine.Random.Range(0, 180) ) ;
		}
		if( bCreateRightTree )
		{
			//即使同一棵树，左右两棵树还是要分开,左右各增加一棵树
			itemIndex = UnityEngine.Random.Range(2, 4);
			Vector3 rightTreePos = rightPos + (-toLeft) * GlacierElemOffDis(EuGalacierElem.eu_galacier_tree) ;
			rightTreePos.y += -2.0f ;
			GameObject obj = CreateItem(itemIndex, rightTreePos, forward, elemInPipe) ;
			obj.transform.Rotate(Vector3.up, -UnityEngine.Random.Range(0, 180) ) ;
		}
	}
	#endregion
	
	#region 回收场景元素
	public override void RecoverSceneElement(int pipeIndex)
	{
		// Checked because the small-phone level constructor never creates this manager.
		if( null != m_oDependPipeElemMgr )
		{
			m_oDependPipeElemMgr.RecoverElement(pipeIndex);
		}
		// Order: ground-dependent elements, then manual and auto-created elements in the base,
		// then obstacles with cave and ground.
		base.RecoverSceneElement(pipeIndex) ;
		RecoverObstacle(pipeIndex) ;
	}
	#endregion
}
