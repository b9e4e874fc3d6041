/*
 * Builds and tracks the chain of pipe pieces the rider travels through, from an array of pipe ids
 * in which each list position is a pipe index. A start platform is placed first and its exit
 * stored as an EndNode; each new piece is popped from PipePool and snapped so its PosMid0 socket
 * sits on the current exit. Its PosMid1 becomes the next exit, while a PosMid2, when present, is
 * stored in m_oQueEndNode to be continued from later. Pipes are built either all at once by
 * CreatePipePartDFS or one call at a time by CreateNextPipe, and both fill the same per-index
 * dictionaries and a layer-to-indices map. Gameplay code then queries those dictionaries by pipe
 * index and returns passed pieces through DeleteOldPipe, while the scene helpers add ground, caves
 * and scene elements at the recorded pipes.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// pipe管理器类
/// 管理所有关于pipe的操作
/// </summary>

public class PipeMgr
{
    private PipePool m_oPipePool;
    private GameObject objRootPipe;
    /// <summary>
    /// Rider start pose, set by CreateStartPipe.
    /// </summary>
    private Vector3 vtInitPosOfRoler;
    private Vector3 vtInitForwardOfRoler;
    /// <summary>
    /// Pipe index to placed piece; CreatePipePartDFS stores null for 99 entries.
    /// </summary>
    protected Dictionary<int, GameObject> m_dictPipePart;
    /// <summary>
    /// Pipe ids in course order; a list position is the pipe index used by every lookup below.
    /// </summary>
    protected List<int> listPipeNum;
    /// <summary>
    /// Per pipe index, the point one unit past the exit the piece was attached to; the next
    /// dictionary stores that exit's forward direction.
    /// </summary>
    protected Dictionary<int, Vector3> m_oDictStepPos;
    protected Dictionary<int, Vector3> m_oDictStepAngle;
    protected Dictionary<int, ComponentData> m_oDictComponentData;
    /// <summary>
    /// Exit nodes waiting to be continued from: the start platform's, plus the PosMid2 exit of any
    /// piece that has one.
    /// </summary>
    protected FILOQueue<EndNode> m_oQueEndNode;
    protected int m_iPipePartCount;
    /// <summary>
    /// Layer number to the indices of the pipes built on it.
    /// </summary>
    public Dictionary<int, LayerPipeIndex> m_dictPipeIndexOfLayerData;
    private PipeGroundPool m_oGroundPool;
    private CavePool m_oCavePool;
    protected Material m_pipeMaterial;
    protected Material m_pipeCityTransparent;

    public PipeMgr() { }
    /// <summary>
    /// Casts the integer scene type to EuSceneType and runs the full-build constructor.
    /// </summary>
    public PipeMgr(int initHeight, int[] arrPipeNum, int sceneType, int levelId) :
        this(initHeight, arrPipeNum, (EuSceneType)sceneType, levelId)
    { }
    /// <summary>
    /// Builds the whole course up front. InitData must run first because it creates the root
    /// object, the pool and the dictionaries that CreateStartPipe and CreatePipePartDFS fill. Scene
    /// 2 and level 3, for example, give the root name "PipeRoot2_3".
    /// </summary>
    public PipeMgr(int initHeight,int[] arrPipeNum, EuSceneType sceneType, int levelId)
    {
        string pipeRootName = string.Format("PipeRoot" + "{0}" + "_" + "{1}", (int)sceneType, levelId);
        InitData(arrPipeNum, pipeRootName);
        //游戏开始平台
        CreateStartPipe(initHeight);
        CreatePipePartDFS(arrPipeNum, sceneType);
        // Only the forest gets ground here; other dressing is added through the public Create
        // methods below.
        if (sceneType == EuSceneType.eu_scene_forest) CreateGround(sceneType);
    }
    /// <summary>
    /// Builds lazily: it takes the start platform's exit node, so the layer count starts at 0
    /// (layer -1 plus 1), then builds pipes 0 and 1, and later pieces come from further
    /// CreateNextPipe calls. The level number is read from SelectUI instead of a parameter.
    /// </summary>
    public PipeMgr(int initHeight, int[] arrPipeNum, EuSceneType sceneType)
    {
        string pipeRootName = string.Format("PipeRoot" + "{0}" + "_" + "{1}", (int)sceneType, SelectUI.m_iSelectLevelIndex + 1);
        InitData(arrPipeNum, pipeRootName);
        //游戏开始平台
        CreateStartPipe(initHeight);
        endNode = m_oQueEndNode.Dequeue();
        iCurBranchLayer = endNode.m_iLayer + 1;
        CreateNextPipe(0);
        CreateNextPipe(1);
        return;
    }
    //丛林地面
    void CreateGround(EuSceneType sceneType)
    {
        // Places one ground piece per pipe that has ComponentData, using the position and angles
        // of that ComponentData's parent transform; 99 entries have none and get no ground.
        m_oGroundPool = new PipeGroundPool(sceneType);
        ComponentData data;
        for (int i = 0; i < listPipeNum.Count; ++i)
        {
            if (m_oDictComponentData.ContainsKey(i)) 
            {
                data = m_oDictComponentData[i];
                Transform part = data.transform.parent;
                m_oGroundPool.CreateGround(i, listPipeNum[i], part.position, part.eulerAngles);
            }
            
        }
    }
    //创建王宫
    public void CreatePalace(int[] arrExistFlag)
    {
        // arrExistFlag is read for each index that has ComponentData, and only indices flagged 0
        // get a desert ground piece. The new pool replaces any earlier one, so DeleteOldPipe
        // recovers from the one made last.
        m_oGroundPool = new PipeGroundPool(EuSceneType.eu_scene_desert);
        ComponentData data;
        for (int i = 0; i < listPipeNum.Count; ++i)
        {
            if (m_oDictComponentData.ContainsKey(i) && arrExistFlag[i] == 0)
            {
                data = m_oDictComponentData[i];
                Transform part = data.transform.parent;
                m_oGroundPool.CreateGround(i, listPipeNum[i], part.position, part.eulerAngles);
            }
        }
    }
    //创建断崖
    public void CreateRifterSnowfield(int[] arrExistFlag)
    {
        // A flag of 2 gives a snowfield ground piece and a flag of 1 gives a cave, while other
        // values add nothing. Both pools are replaced, so DeleteOldPipe later recovers from these
        // two.
        m_oGroundPool = new PipeGroundPool(EuSceneType.eu_scene_glacier_jokul);
        m_oCavePool = new CavePool(EuSceneType.eu_scene_glacier_jokul);
        ComponentData data;
        for (int i = 0; i < listPipeNum.Count; ++i)
        {         
            if (m_oDictComponentData.ContainsKey(i))
            {
                if (arrExistFlag[i] == 2)
                {
                    data = m_oDictComponentData[i];
                    Transform part = data.transform.parent;
                    m_oGroundPool.CreateSnowfield(i, listPipeNum[i], part.position, part.eulerAngles);
                }
                else if (arrExistFlag[i] == 1)
                {
                    int iKey = i;
                    if (m_oDictComponentData.ContainsKey(iKey))
                    {
                        data = m_oDictComponentData[iKey];
                        Transform part = data.transform.parent;
                        m_oCavePool.CreateCave(i, listPipeNum[i], part.position, part.eulerAngles);
                    }
	            }
            }
        }
    }
    //创建山洞
    public void CreateCave(int[] caveList)
    {
        // A null list does nothing, and each index flagged 1 that has a built pipe gets a forest
        // cave.
        if (caveList == null) return;
        m_oCavePool = new CavePool(EuSceneType.eu_scene_forest);
        ComponentData data;
        for (int i = 0; i < caveList.Length; ++i)
        {
            if (caveList[i] == 1)
            {
                int iKey = i;
                if (m_oDictComponentData.ContainsKey(iKey))
                {
                    data = m_oDictComponentData[iKey];
                    Transform part = data.transform.parent;
                    m_oCavePool.CreateCave(i, listPipeNum[i], part.position, part.eulerAngles);
                }
            }
        }
    }
    //创建结束水池
    void CreateEndWaterPool(Transform trsfrmExit)
    {
        //结束线
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // The finish line is an invisible trigger cube, 20 by 20 by 3 units, facing along the exit
        // and parented to the pipe root.
        go.renderer.enabled = false;
        go.transform.position = trsfrmExit.position;
        go.transform.forward = trsfrmExit.forward;
        go.transform.localScale = new Vector3(20f, 20f, 3f);
        BoxCollider bc = go.GetComponent<BoxCollider>();
        bc.isTrigger = true;
        go.name = "EndLine";
        go.transform.parent = objRootPipe.transform;
        //水池
        GameObject goWaterPool = Object.Instantiate(PrefabMgr.GetInstance().m_TerminalWaterPool) as GameObject;
        // The pool sits 70 units ahead of the exit and 55 below it, so an exit at (0, 0, 0) facing
        // +z puts it at (0, -55, 70).
        Vector3 posCent = trsfrmExit.position + trsfrmExit.forward * 70f;
        posCent.y -= 55f;
        goWaterPool.transform.position = posCent;
        goWaterPool.transform.forward = trsfrmExit.forward;
        goWaterPool.transform.parent = objRootPipe.transform;
    }
    /// <summary>
    /// Creates fresh containers, the pool and the named root object every piece is parented to, and
    /// the pipe count comes from the copied id list. The material follows the global
    /// GameMgr.g_euSceneType rather than any scene argument.
    /// </summary>
    protected void InitData(int[] arrPipeNum,string parentName)
    {
        m_oDictStepPos = new Dictionary<int, Vector3>();
        m_oDictStepAngle = new Dictionary<int, Vector3>();
        m_oDictComponentData = new Dictionary<int, ComponentData>();
        m_oQueEndNode = new FILOQueue<EndNode>();
        m_dictPipeIndexOfLayerData = new Dictionary<int, LayerPipeIndex>();

        m_oPipePool = new PipePool();
        listPipeNum = new List<int>();
        m_dictPipePart = new Dictionary<int, GameObject>();

        objRootPipe = new GameObject();
        objRootPipe.name = parentName;
        listPipeNum.AddRange(arrPipeNum);
        m_iPipePartCount = listPipeNum.Count;

        m_pipeMaterial = GetSceneMaterial(GameMgr.g_euSceneType);
        InitCityTransparentMaterial();
    }
    //创建透明管材质
    /***************************/
    void InitCityTransparentMaterial()
    {
        // Once a material is set this returns at once, and outside the city scene the field stays
        // null. Small phones reuse the opaque scene material instead of loading the transparent
        // one.
        if (m_pipeCityTransparent != null) return;
        if(GameMgr.g_euSceneType == EuSceneType.eu_scene_city)
        {
            if(CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone) m_pipeCityTransparent = m_pipeMaterial;
            else m_pipeCityTransparent = Resources.Load("Pipe/Materials/transparent") as Material;
        }
    }
    /***************************/
    protected Material GetSceneMaterial(EuSceneType sceneType)
    {
        Material material;
        // Forest and desert pick their shader by phone configuration, while the default branch
        // covers every other scene type and always uses Mobile/Diffuse.
        switch (sceneType)
        {
            case EuSceneType.eu_scene_city:
                material = Resources.Load("Pipe/Materials/notransparent") as Material;
                break;
            case EuSceneType.eu_scene_forest:
                material = Resources.Load("Pipe/Materials/wood") as Material;
                if (CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone) material.shader = Shader.Find("Mobile/Diffuse");
                else material.shader = Shader.Find("LONG/Diffuse");
                break;
            case EuSceneType.eu_scene_desert:
                material = Resources.Load("Pipe/Materials/palace") as Material;
                if (CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone) material.shader = Shader.Find("Mobile/Diffuse");
                else material.shader = Shader.Find("LONG/Diffuse");
                break;
            default:
                material = Resources.Load("Pipe/Materials/glacier") as Material;
                material.shader = Shader.Find("Mobile/Diffuse");
                break;
        }
        return material;
    }
    /// <summary>
    /// 创建小车行走的河流路线
    /// </summary>
    //管道的index号
    protected int m_iNextIndex;
    //另一笔管道开始的index号
    protected int m_iOtherSideBeginIndex;
    //当前节点
    protected EndNode endNode;
    //另外一笔的结束节点
    protected EndNode m_oOtherSlideEndNode;
    //当前分支的层数
    protected int iCurBranchLayer;
    //创建分支管道
    public virtual void CreateNextPipe(int index)
    {
        //轮到另外一笔开始创建管道了
        if(m_oOtherSlideEndNode != null && index + 1== m_iOtherSideBeginIndex)
        {
            // The switch happens on the call whose index is the other side's first pipe, which was
            // built when the branch was found. From here endNode continues from that pipe's
            // PosMid1 exit, and m_iNextIndex points at the next pipe on that side.
            endNode = m_oOtherSlideEndNode;
            m_iNextIndex = m_iOtherSideBeginIndex;
            // The other side's first pipe lies one layer past the fork, whose exit node this is.
            iCurBranchLayer = m_oOtherSlideEndNode.m_iLayer + 2;
            m_oOtherSlideEndNode = null;
        }
        //当前管道编号
        int lastPipeIndex = m_iNextIndex - 1;

        // Post-increment means each call consumes one index. Once the index passes the list end
        // the method does nothing, so a finished side, with m_iNextIndex set past the end below,
        // stays idle until the switch.
        int curPipeIndex = m_iNextIndex++;
        if (curPipeIndex > listPipeNum.Count) return;
        //游戏结束点
        if (curPipeIndex == listPipeNum.Count)
        {
            CreateEndWaterPool(endNode.m_trsfrmNext);
            return;
        }
        //骨骼编号
        int curPipeId = listPipeNum[curPipeIndex];
        //当前管道为终结点
        if (curPipeId == 99)
        {
            CreateEndWaterPool(endNode.m_trsfrmNext);
            // This branch is done: the other side's pipes are built only after the switch.
            m_iNextIndex = listPipeNum.Count + 1;
            return;
        }
        // After a piece with id 10, the next 99 ahead marks where this side ends, and the index
        // after it starts the other side, whose first pipe is built now from a stored exit node.
        // Example with ids [a, 10, b, 99, c, d]: the call building b first builds c, the 99 ends
        // this side, and the call with index 4 switches over to build d. A 99 at the last index
        // starts nothing.
        if (lastPipeIndex >= 0 && listPipeNum[lastPipeIndex] == 10)
        {
            for (int i = m_iNextIndex; i < listPipeNum.Count; i++)
            {
                if(listPipeNum[i] == 99)
                {
                    i += 1;
                    if (i < listPipeNum.Count)
                    {
                        m_iOtherSideBeginIndex = i;
                        m_oOtherSlideEndNode = m_oQueEndNode.Dequeue();
                        CreatePipe(m_iOtherSideBeginIndex, listPipeNum[m_iOtherSideBeginIndex], ref m_oOtherSlideEndNode);
                        m_iOtherSideBeginIndex += 1;
                        break;
                    }
                }
            }
        }
        // endNode is passed by ref and its exit becomes the new piece's PosMid1; the layer then
        // advances for the next piece on this side.
        CreatePipe(curPipeIndex, curPipeId,ref endNode);
        iCurBranchLayer++;
    }
    //管道路线碰撞点的管道的创建流程
    protected Renderer CreatePipe(int i, int id, ref EndNode curEndNode)
    {
        // Each index can be built only once, because the Dictionary.Add calls throw
        // ArgumentException on a repeated key.
        int iKey = i;
        //加入分支管道中心线上的管理点
        m_oDictStepPos.Add(iKey, curEndNode.m_trsfrmNext.position + curEndNode.m_trsfrmNext.forward * 1.0f);
        m_oDictStepAngle.Add(iKey, curEndNode.m_trsfrmNext.forward);
        //从当前分支上的池子里pop对应的管道
        GameObject objPipePart = m_oPipePool.Pop((EuPipeNum)id);
        //加入分支层
        m_dictPipePart.Add(i, objPipePart);
        //记录出口点
        Vector3 pos = curEndNode.m_trsfrmNext.position;
        // The entry position and rotation are saved before curEndNode is repointed below, because
        // the tutorial trigger is placed at this piece's entrance.
        Quaternion qua = curEndNode.m_trsfrmNext.rotation;
        //设置管道位置
        SetPartPipePos(objPipePart.transform, curEndNode.m_trsfrmNext.position, curEndNode.m_trsfrmNext.rotation);
        // PosMid1 becomes the exit the next piece attaches to. A PosMid2 child, when present, is a
        // second exit stored with the current layer so it can be continued from later.
        Transform start = objPipePart.transform.FindChild("PosMid1");
        curEndNode.m_trsfrmNext = start;
        Transform end = objPipePart.transform.FindChild("PosMid2");
        if (end != null)
        {
            m_oQueEndNode.Enqueue(new EndNode(iCurBranchLayer, end));
        }
        objPipePart.transform.parent = objRootPipe.transform;
        // The "index_id_layer" name, for example "4_7_3", is copied onto the ComponentData child
        // below and parsed back by CreateSceneElem, so its first two fields must stay the index
        // and the id.
        objPipePart.name = i + "_" + id + "_" + iCurBranchLayer;
        //教程触发点
        if (SelectLevelUI.g_SelectLevelId == 1 && (iCurBranchLayer == 2 || iCurBranchLayer == 5 ||
            iCurBranchLayer == 7 || iCurBranchLayer == 8 || iCurBranchLayer == 9))
        {
            // On level 1, the pieces on layers 2, 5, 7, 8 and 9 get an invisible 20 by 20 by 3
            // trigger cube at their entrance, named after the layer.
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.renderer.enabled = false;
            go.transform.position = pos;
            go.transform.rotation = qua;
            go.transform.localScale = new Vector3(20f, 20f, 3f);
            BoxCollider bc = go.GetComponent<BoxCollider>();
            bc.isTrigger = true;
            go.name = "TutorialStep" + iCurBranchLayer;
            go.transform.parent = objRootPipe.transform;
        }
        //为当前管道添加脚本数据
        ComponentData curPipeComponentData = objPipePart.GetComponent<ComponentData>();
        // GetComponentInChildren<Transform> returns the piece's own transform, so this walks its
        // direct children. A child with the NewComponent prefix takes the piece's name and
        // supplies the ComponentData; if there is none, the data comes from the piece itself. On
        // small phones every child whose name starts with water is deactivated.
        foreach (Transform child in objPipePart.GetComponentInChildren<Transform>())
        {
            string strChildName = child.name;
            if(strChildName.StartsWith("NewComponent"))
            {
                child.name = objPipePart.name;
                curPipeComponentData = child.gameObject.GetComponent<ComponentData>();
            }
            else if(CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone && strChildName.StartsWith("water"))
            {
                child.gameObject.SetActiveRecursively(false);
            }
        }
        //改变管道颜色
        Renderer partMaterial = null;
        // Pieces of the eu_add type keep their own material, and for them the method returns null.
        // In the city, Random.Range(1, 10) yields 1 to 9 and only 3, 6 and 9 pass, so about one
        // piece in three gets the transparent material as a per-renderer instance, and the rest
        // share m_pipeMaterial.
        if (id != (int)EuPipeType.eu_add)
        {//除了reward管道的碰撞管道，其余进行变换
            partMaterial = curPipeComponentData.gameObject.renderer;
            if(GameMgr.g_euSceneType == EuSceneType.eu_scene_city && Random.Range(1,10) % 3 == 0)
            {
                if (m_pipeCityTransparent == null) InitCityTransparentMaterial();
                partMaterial.material = m_pipeCityTransparent;
            }
            else curPipeComponentData.gameObject.renderer.sharedMaterial = m_pipeMaterial;
        }
        // Tools created here are released by RecoverTool in DeleteOldPipe for the same index.
        curPipeComponentData.CreateTool(i, id);
        m_oDictComponentData.Add(iKey, curPipeComponentData);
        // Pieces from both sides of a branch can share a layer, so each layer maps to a list of
        // indices.
        if (m_dictPipeIndexOfLayerData.ContainsKey(iCurBranchLayer))
        {
            LayerPipeIndex listPipeIndex = m_dictPipeIndexOfLayerData[iCurBranchLayer];
            listPipeIndex.Add(i);
        }
        else
        {
            LayerPipeIndex layerPipeIndex = new LayerPipeIndex();
            layerPipeIndex.Add(i);
            m_dictPipeIndexOfLayerData.Add(iCurBranchLayer, layerPipeIndex);
        }
        return partMaterial;
    }
    //深度遍历创建管道
    private void CreatePipePartDFS(int[] arrPipeNum, EuSceneType euSceneType)
    {
        // Walks the id array once from the start platform's exit. The layer starts one past the
        // stored node's layer, so the first piece is on layer 0.
        EndNode curEndNode = m_oQueEndNode.Dequeue();
        int layerPipe = curEndNode.m_iLayer + 1;
        int i = 0;
        for (int j = arrPipeNum.Length; i < j; i++)
        {
            int pipeId = arrPipeNum[i];
            // A 99 ends the current side: it records a null piece and puts a water pool at the
            // current exit. Building then continues from another stored exit node at that node's
            // layer plus one, and no step point or ComponentData is kept for this index.
            if (pipeId == 99)
            {
                m_dictPipePart.Add(i, null);
                CreateEndWaterPool(curEndNode.m_trsfrmNext);
                curEndNode = m_oQueEndNode.Dequeue();
                layerPipe = curEndNode.m_iLayer + 1;
                continue;
            }
            int iKey = i;
            //加入分支管道中心线上的管理点
            m_oDictStepPos.Add(iKey, curEndNode.m_trsfrmNext.position + curEndNode.m_trsfrmNext.forward * 1.0f);
            m_oDictStepAngle.Add(iKey, curEndNode.m_trsfrmNext.forward);
            //从当前分支上的池子里pop对应的管道
            GameObject objPipePart = m_oPipePool.Pop((EuPipeNum)pipeId);
            //加入分支层
            m_dictPipePart.Add(i, objPipePart);
            //设置管道位置
            SetPartPipePos(objPipePart.transform, curEndNode.m_trsfrmNext.position, curEndNode.m_trsfrmNext.eulerAngles);
            Transform start = objPipePart.transform.FindChild("PosMid1");
            curEndNode.m_trsfrmNext = start;
            Transform end = objPipePart.transform.FindChild("PosMid2");
            if (end != null)
            {
                m_oQueEndNode.Enqueue(new EndNode(layerPipe, end));
            }
            objPipePart.transform.parent = objRootPipe.transform;
            objPipePart.name = i + "_" + pipeId + "_" + layerPipe;
            //为当前管道添加脚本数据
            ComponentData curPipeComponentData = objPipePart.GetComponent<ComponentData>();
            // Unlike CreatePipe, this takes only the first child whose name begins with "New" and
            // hides no water children.
            foreach (Transform child in objPipePart.GetComponentInChildren<Transform>())
            {
                if (child.name.Substring(0, 3).Equals("New"))
                {
                    child.name = objPipePart.name;
                    curPipeComponentData = child.gameObject.GetComponent<ComponentData>();
                    break;
                }
            }
            //改变管道颜色
            if(pipeId != (int)EuPipeType.eu_add) curPipeComponentData.gameObject.renderer.material = m_pipeMaterial;
            m_oDictComponentData.Add(iKey, curPipeComponentData);
            if (m_dictPipeIndexOfLayerData.ContainsKey(layerPipe))
            {
                LayerPipeIndex listPipeIndex = m_dictPipeIndexOfLayerData[layerPipe];
                listPipeIndex.Add(i);
            }
            else
            {
                LayerPipeIndex layerPipeIndex = new LayerPipeIndex();
                layerPipeIndex.Add(i);
                m_dictPipeIndexOfLayerData.Add(layerPipe, layerPipeIndex);
            }
            // Each built piece advances the layer by one along the current side.
            layerPipe++;
        }
        // The last side ends with the array itself, so it gets its water pool here.
        CreateEndWaterPool(curEndNode.m_trsfrmNext);
    }

    /// <summary>
    /// 获取游戏开始点
    /// </summary>
    private GameObject objStartPoint;
    /// <summary>
    /// Places the start platform at height initHeight and stores its PosMid0 exit with layer -1, so
    /// the first piece built from it lands on layer 0; both build paths begin by taking this node.
    /// The rider starts 3 units along that exit's forward direction and 0.2 higher, so an exit at
    /// (0, 10, 0) facing +z gives (0, 10.2, 3).
    /// </summary>
    protected void CreateStartPipe(int initHeight)
    {
        objStartPoint = m_oPipePool.Pop(EuPipeNum.enum_pipe_start);
        objStartPoint.transform.position = new Vector3(0.0f, initHeight, 0.0f);
        objStartPoint.transform.parent = objRootPipe.transform;
        objStartPoint.name = "StartPlatform";
        //获取出口近点
        Transform startTransform = objStartPoint.transform.FindChild("PosMid0");
        m_oQueEndNode.Enqueue(new EndNode(-1, startTransform));
        vtInitForwardOfRoler = startTransform.forward;
        vtInitPosOfRoler = startTransform.position + vtInitForwardOfRoler * 3.0f;
        vtInitPosOfRoler.y += 0.2f;
    }

    public Vector3 GetRolerInitPos()
    {
        return vtInitPosOfRoler;
    }
    public Vector3 GetRolerInitForward()
    {
        return vtInitForwardOfRoler;
    }

    /// <summary>
    /// Moves the piece so its PosMid0 socket lands on beginPos with the given angles. The piece is
    /// briefly parented to its own socket, and setting a Transform parent keeps world transforms,
    /// so the piece follows the socket rigidly before the hierarchy is restored.
    /// </summary>
    private void SetPartPipePos(Transform pipe, Vector3 beginPos, Vector3 beginEulers)
    {
        Transform posMid0 = pipe.FindChild("PosMid0");
        posMid0.parent = null;
        pipe.parent = posMid0;
        posMid0.transform.position = beginPos;
        posMid0.transform.eulerAngles = beginEulers;
        pipe.parent = null;
        posMid0.parent = pipe;
    }

    /// <summary>
    /// Same socket alignment, but with the rotation given as a quaternion; CreatePipe uses this
    /// form and CreatePipePartDFS the Euler one.
    /// </summary>
    private void SetPartPipePos(Transform pipe, Vector3 beginPos, Quaternion beginEulers)
    {
        Transform posMid0 = pipe.FindChild("PosMid0");
        posMid0.parent = null;
        pipe.parent = posMid0;
        posMid0.transform.position = beginPos;
        posMid0.transform.rotation = beginEulers;
        pipe.parent = null;
        posMid0.parent = pipe;
    }

    /// <summary>
    /// 获取小车在某管道内经过的坐标点
    /// </summary>
    public Vector3 GetRolerPosInCurPipe(int pipeIndex, int pipeLayer)
    {
        // Out-of-range indices give the zero vector, while an in-range index must have a stored
        // step point, which 99 entries and unbuilt pipes lack. The result is that step point
        // raised by 0.2.
        if (pipeIndex < 0 || pipeIndex >= m_iPipePartCount) return Vector3.zero;
        Vector3 vtTmp = m_oDictStepPos[pipeIndex];
        return new Vector3(vtTmp.x, vtTmp.y + 0.2f, vtTmp.z);
    }
    /// <summary>
    /// 获取小车在某管道内经过的角度点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetRolerAngleInCurPipe(int pipeIndex, int pipeLayer)
    {
        // Returns the stored exit direction under the same range and built-pipe conditions as the
        // position lookup.
        if (pipeIndex < 0 || pipeIndex >= m_iPipePartCount) return Vector3.zero;
        return m_oDictStepAngle[pipeIndex];
    }
    /// <summary>
    /// 在分支上第零层，删去上次管道
    /// </summary>
    /// <param name="pipeIndex"></param>
    public void DeleteOldPipe(int pipeIndex)
    {
        // Ids of 99 own no piece, so nothing is returned for them. The dictionaries keep their
        // entries for this index; only the piece goes back to the pool.
        int partPipeNum = listPipeNum[pipeIndex];
        if (partPipeNum == 99) { return; }
        if (m_oDictComponentData.ContainsKey(pipeIndex))
        {
            m_oDictComponentData[pipeIndex].RecoverTool(pipeIndex);
        }
        // The start platform is destroyed rather than pooled, together with pipe 0.
        if (pipeIndex == 0)
        {
            objStartPoint.SetActiveRecursively(false);
            Object.Destroy(objStartPoint);
            objStartPoint = null;
        }
            
        if (m_dictPipePart.ContainsKey(pipeIndex))
        {
            m_oPipePool.Push(m_dictPipePart[pipeIndex], (EuPipeNum)partPipeNum);
        }
        // Ground and caves exist only when a Create method above made a pool, and each is
        // recovered by the same pipe index.
        if (m_oGroundPool != null)
        {
            m_oGroundPool.RecoverGround(pipeIndex);
        }
        if(m_oCavePool != null)
        {
            m_oCavePool.RecoverCave(pipeIndex);
        }
    }
    //获取小车位置和前进方向
    public Vector3 GetCurDirect(int pipeIndex, int pipeLayer,out Vector3 vtRight)
    {
        // Out-of-range indices give zero for both vectors; otherwise the pipe's ComponentData
        // works from the player's current position and also fills vtRight.
        if (pipeIndex < 0 || pipeIndex >= m_iPipePartCount)
        {
            vtRight = Vector3.zero;
            return Vector3.zero;
        }
        return m_oDictComponentData[pipeIndex].GetCurDirect(Player.GetInstance().transform.position, out vtRight);
    }

    public Vector3 GetNextPoint(int pipeIndex, int pipeLayer)
    {
        if (pipeIndex < 0 || pipeIndex >= m_iPipePartCount || !m_oDictComponentData.ContainsKey(pipeIndex)) return Vector3.zero;
        // When this pipe has no next point, looks in the following pipe; the recursion stops at
        // the range check or at an index with no pipe built (a 99 or one not yet reached).
        if (ExistNextPoint(pipeIndex))
            return m_oDictComponentData[pipeIndex].GetNextPoint();
        else return GetNextPoint(pipeIndex + 1, pipeLayer + 1);
    }

    /// <summary>
    /// Reads the ComponentData without a ContainsKey test, so the key must belong to a built pipe;
    /// GetNextPoint checks this before calling.
    /// </summary>
    public bool ExistNextPoint(int key)
    {
        return m_oDictComponentData[key].ExistNextPoint();

    }
    /// <summary>
    /// 重置当前管道的滑动点索引
    /// </summary>
    public void ResetCurPipeSlidePointIndex(int pipeIndex, int pipeLayer)
    {
        // Out-of-range indices are ignored, and an in-range index must have a built pipe.
        if (pipeIndex < 0 || pipeIndex >= m_iPipePartCount) return;
        m_oDictComponentData[pipeIndex].ResetCurPipeSlidePointIndex();
    }

    public int GetPipeCount()
    {
        return m_iPipePartCount;
    }
    // Endless mode: the next batch of pipe ids, built after the last as the rider goes on.
    public void AppendPipeNum(int[] arrPipeNum)
    {
        // Raising m_iPipePartCount lets the range checks accept the new indices. Nothing is built
        // here.
        listPipeNum.AddRange(arrPipeNum);
        m_iPipePartCount = listPipeNum.Count;
    }
    public void Clear()
    {
        // Clears and drops the pipe pool, then the id list and piece map; after this, methods that
        // read them can no longer be used.
        if (m_oPipePool != null)
        {
            m_oPipePool.Clear();
            m_oPipePool = null;
        }
        listPipeNum = null;
        m_dictPipePart = null;
    }
    //---------------------------获取当前管道节点---------------------------//
    public ComponentData GetCurComponentData(int pipeIndex)
    {
        // Returns null for indices without ComponentData, including 99 entries and unbuilt pipes.
        if (m_oDictComponentData.ContainsKey(pipeIndex)) { return m_oDictComponentData[pipeIndex]; }
        return null;
    }

    public int GetCurPipeId(int pipeIndex)
    {
        // Returns -1 for indices outside the current list.
        if (pipeIndex < 0 || pipeIndex >= m_iPipePartCount) return -1;
        return listPipeNum[pipeIndex];
    }

    public ComponentData GetCurPipeData(int pipeIndex)
    {
        if (m_oDictComponentData.ContainsKey(pipeIndex))
            return m_oDictComponentData[pipeIndex];
        return null;
    }

    public Vector3 GetNearestPointToRoler(int pipeIndex)
    {
        if (m_oDictComponentData.ContainsKey(pipeIndex))
        {
            return m_oDictComponentData[pipeIndex].GetNearestPointToRoler();
        }
        return Vector3.zero;
    }
    //-------------------------------------------------------
    //----------------临时创建工具对象模型----------------//
    /***************************/
    public void CreateTool()
    {
    }

    /// <summary>
    /// Instantiates oriObject at each point of listPos from startIndex on. Each point is converted
    /// from the pipe's local space to world space, and each clone is named name plus its index,
    /// such as "name_4".
    /// </summary>
    private void RecursivePos(List<Vector3> listPos, int startIndex, Object oriObject, string name, Transform pipe, Transform parent)
    {

        for (int i = startIndex, iMax = listPos.Count; i < iMax; i++)
        {
            Vector3 pos = pipe.TransformPoint(listPos[i]);
            string strName = string.Format("{0}_{1}", name, i);
            CreateTool(pos, oriObject, strName, parent);
        }
    }

    /// <summary>
    /// Clones oriObject half a unit above pos under the given parent.
    /// </summary>
    private GameObject CreateTool(Vector3 pos, Object oriObject, string name, Transform parent)
    {
        GameObject toolItem = Object.Instantiate(oriObject) as GameObject;
        pos.y += 0.5f;
        toolItem.transform.position = pos;
        toolItem.name = name;
        toolItem.transform.parent = parent;
        return toolItem;
    }
    /***************************/
    public void CreateSceneElem(int iSceneType, int iLevelId, int[] arrCaveData)
    {
        // Each ComponentData's transform name has the "index_id_layer" form set by the builders,
        // and its first two fields give the pipe index and id passed to SceneMgr. Null entries are
        // skipped.
        SceneMgr sceneMgr = new SceneMgr(iSceneType, iLevelId, arrCaveData);
        foreach (ComponentData component in m_oDictComponentData.Values)
        {
            if (component == null) continue;
            string[] strNameItem = component.transform.name.Split('_');
            int pipeIndex = int.Parse(strNameItem[0]);
            int pipeId = int.Parse(strNameItem[1]);
            sceneMgr.GenerateSceneElement(pipeIndex, pipeId, component);
        }
    }
}
