/*
 * Places obstacles on pipes in endless mode. ResetEndlessObstacleHard queues difficulty tiers for
 * the coming pipes, and CreateObstacle takes one tier per eligible pipe. It asks
 * EndlessObstacleDada for a random entry for that pipe, scene and tier, then spawns it from a
 * ScenePoolMgr per scene and level, built on first use. The pool slot is recorded by pipe index so
 * that RecoverObstacle can return the obstacle. Every path also goes through a separate warning
 * board pool. The pools, recovery map and table are static, so all instances share them until
 * Destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndlessModeObstacleMgr : ObstacleMgr {

    private const int WARNING_BOARD_INDEX = 0;

    /// <summary>
    /// Forty slots, indexed (scene−1)·10 + (level−1); pools built here outlive a manager until
    /// Destroy.
    /// </summary>
    private static ScenePoolMgr[] m_arrScenePool;
    private Queue<EuEndlessHard> m_obstacleHardQueue;

    private EuSceneType m_euSceneType;
    /// <summary>
    /// Maps a pipe's endless-level index to the pool slot its obstacle came from. An index must be
    /// recovered before it is reused, because Add throws on a duplicate key.
    /// </summary>
    private static Dictionary<int, int> m_DictRecoverIndex;

    private static EndlessObstacleDada m_oEndlessObstacleData;
    private int m_iLastCratePipeId;

    //增加警示牌对象池
    private static ScenePoolMgr m_oEndlessWarnBoardPool;

    /// <summary>
    /// The table and the pool array are built only when absent, but the warning board pool is
    /// replaced each time a manager is constructed.
    /// </summary>
    public EndlessModeObstacleMgr(EuSceneType sceneType)
    {
        if (m_oEndlessObstacleData == null)
        {
            m_oEndlessObstacleData = new EndlessObstacleDada();
        }

        if (m_arrScenePool == null)
        {
            m_arrScenePool = new ScenePoolMgr[40];
            m_DictRecoverIndex = new Dictionary<int, int>();
        }

        m_euSceneType = sceneType;
        m_obstacleHardQueue = new Queue<EuEndlessHard>();

        string[] prefabPaths = new string[]
        {
            "Obstacle/warnBoard",
        };

        //创建警示牌对象池
        m_oEndlessWarnBoardPool = new ScenePoolMgr(prefabPaths);

        m_iLastCratePipeId = -1;
    }

    private void CreateSingleScene(int levelIndexInScene)
    {
        int scnceIndex = (int)m_euSceneType;
        // Scene 2 with level index 2 gives slot 12 and loads Obstacle2_3.
        int index = (scnceIndex - 1) * 10 + levelIndexInScene;

        m_arrScenePool[index] = new ScenePoolMgr(GetObstacleSet(), string.Format("Data/SceneData/Obstacle{0}_{1}", scnceIndex, levelIndexInScene + 1));
    }

    public override void CreateObstacle(int pipeIndexEndlessLevel, int pipeID, Transform trsPipe)
    {
        if (ShiftSceneMgr.g_bVRMode)
        {
            return;
        }

        // A pipe that follows one whose id equals eu_add gets only a warning board and takes no
        // tier from the queue.
        if (m_iLastCratePipeId == (int)EuPipeType.eu_add)
        {
            m_iLastCratePipeId = pipeID;
            m_oEndlessWarnBoardPool.CreateWarningBoard(false, pipeIndexEndlessLevel, pipeID, trsPipe, WARNING_BOARD_INDEX);
            return;
        }
        m_iLastCratePipeId = pipeID;
        
        // Pipes without obstacles take no tier, which matches the count ResetEndlessObstacleHard
        // made.
        if (!IsExistObstacle(pipeID))
        {
            m_oEndlessWarnBoardPool.CreateWarningBoard(false, pipeIndexEndlessLevel, pipeID, trsPipe, WARNING_BOARD_INDEX);
            return;
        }

        //警示牌对象池
        if (m_obstacleHardQueue.Count <= 0)
        {
            // Once the queue is empty, every further pipe gets only a board.
            m_oEndlessWarnBoardPool.CreateWarningBoard(false, pipeIndexEndlessLevel, pipeID, trsPipe, WARNING_BOARD_INDEX);
            return;
        }

        EuEndlessHard curHard = m_obstacleHardQueue.Dequeue();
        // The tier is spent even when no entry is found for it.
        DataItem dataItem = m_oEndlessObstacleData.GetObstacle(pipeID, m_euSceneType, curHard);
        if (dataItem == null)
        {
            //警示牌对象池
            m_oEndlessWarnBoardPool.CreateWarningBoard(false, pipeIndexEndlessLevel, pipeID, trsPipe, WARNING_BOARD_INDEX);

            return;
        }

        // The slot comes from the entry's own scene and level, so scene 1, level 4 gives slot 3.
        int poolIndex = dataItem.m_iLevelNum - 1 + (dataItem.m_iSceneNum - 1) * 10;
        m_DictRecoverIndex.Add(pipeIndexEndlessLevel, poolIndex);
        if (m_arrScenePool[poolIndex] == null)
        {
            int levelIndex = dataItem.m_iLevelNum - 1;
            int sceneIndex = (int)m_euSceneType;
            
            // Built on first use. The path takes the manager's scene type, while the slot takes
            // the entry's scene number.
            m_arrScenePool[poolIndex] = new ScenePoolMgr(GetObstacleSet(), string.Format("Data/SceneData/Obstacle{0}_{1}", sceneIndex, levelIndex + 1));
        }

        bool isExistWarnBoard = false;
        // The pool sets isExistWarnBoard, and that flag is passed straight on to the board pool.
        m_arrScenePool[poolIndex].CreateObstacleInEndless(dataItem.m_iIndex, pipeID, trsPipe, pipeIndexEndlessLevel, out isExistWarnBoard);
        //警示牌对象池
        m_oEndlessWarnBoardPool.CreateWarningBoard(isExistWarnBoard, pipeIndexEndlessLevel, pipeID, trsPipe, WARNING_BOARD_INDEX);
    }


    public override void RecoverObstacle(int pipeIndexEndlessLevel)
    {
        if (ShiftSceneMgr.g_bVRMode)
        {
            return;
        }

        // Only pipes that got a pooled obstacle are in the map. The board pool is always told,
        // since every CreateObstacle path calls it.
        if (m_DictRecoverIndex.ContainsKey(pipeIndexEndlessLevel))
        {
            int poolIndex = m_DictRecoverIndex[pipeIndexEndlessLevel];
            m_DictRecoverIndex.Remove(pipeIndexEndlessLevel);

            m_arrScenePool[poolIndex].RecoverObstacle(pipeIndexEndlessLevel);
        }
        //警示牌对象池
        m_oEndlessWarnBoardPool.RecoverObstacle(pipeIndexEndlessLevel);
    }

    /// <summary>
    /// Drops the static pools, map and table so that the next constructor rebuilds them. The board
    /// pool is left as it is, since each constructor replaces it.
    /// </summary>
    public static void Destroy()
    {
        if (m_arrScenePool != null)
        {
            for (int i = 0; i < m_arrScenePool.Length; i++)
            {
                m_arrScenePool[i] = null;
            }
            m_arrScenePool = null;
        }

        if (m_DictRecoverIndex != null)
        {
            m_DictRecoverIndex.Clear();
            m_DictRecoverIndex = null;
        }

        if (m_oEndlessObstacleData != null)
        {
            m_oEndlessObstacleData = null;
        }
    }

    /// <summary>
    /// A null list leaves the queue as it was. Tiers go in as all easy, then normal, then hard, so
    /// the pipes dequeued first get the easy ones.
    /// </summary>
    public void ResetEndlessObstacleHard(int[] pipeList, int step)
    {
        if (pipeList == null)
        {
            return;
        }

        m_obstacleHardQueue.Clear();

        int validePipeCount = 0;
        // Counts only the ids IsExistObstacle accepts, the same test CreateObstacle applies before
        // dequeuing.
        for (int i = 0, length = pipeList.Length; i < length; i++)
        {
            int id = pipeList[i];
            if (!IsExistObstacle(id))
            {
                continue;
            }
            validePipeCount++;
        }
        int easyCount, normalCount, hardCount;
        HardCount(step, validePipeCount, out easyCount, out normalCount, out hardCount);
        Debug.Log(string.Format("[endless] step {0}: {1} easy, {2} normal, {3} hard", step, easyCount, normalCount, hardCount));
        while (easyCount-- > 0 ) 
        {
            m_obstacleHardQueue.Enqueue(EuEndlessHard.eu_easy);
        }

        while (normalCount-- > 0) 
        {
            m_obstacleHardQueue.Enqueue(EuEndlessHard.eu_normal);
        }

        while (hardCount-- > 0) 
        {
            m_obstacleHardQueue.Enqueue(EuEndlessHard.eu_hard);
        }
    }

    private void HardCount(int step, int validPipeCount, out int easyCount, out int normalCount, out int hardCount)
    {
        float[] fEasyArray = new float[] { 0.7f,    0.6f,  0.5f,   0.5f,   0.4f,   0.3f,  0.2f,   0.2f,   0.1f,   0.1f,    0.1f };
        float[] fNormalArray = new float[] { 0.3f,   0.4f,  0.5f,   0.4f,  0.5f,   0.5f,  0.6f,   0.5f,   0.5f,   0.4f,    0.3f };
        float[] fHardArray = new float[] { 0f,     0f,    0f,     0.1f, 0.1f,   0.2f,  0.2f,   0.3f,   0.4f,   0.5f,    0.6f };

        // Steps below 1 use the first column and steps above 11 use the last; step 4 takes 0.5,
        // 0.4 and 0.1.
        int column = Mathf.Clamp(step - 1, 0, fEasyArray.Length - 1);
        float tF = fEasyArray[column] * validPipeCount;
        easyCount = (int)tF;

        // The fraction dropped from each count carries into the next. Step 1 with 5 pipes: easy
        // 3.5 gives 3, normal 1.5 plus 0.5 gives 2, hard 0. A carried sum such as 0.99999994 counts
        // as the whole it stands for, so the counts add up to the pipes.
        tF = fNormalArray[column] * validPipeCount + (tF - easyCount);
        normalCount = (int)(tF + 0.001f);
        tF = fHardArray[column] * validPipeCount + (tF - normalCount);
        hardCount = (int)(tF + 0.001f);
    }

    private bool IsExistObstacle(int id)
    {
        // Ids 4, 7 and 11, and every id from 17 up except 23, carry no obstacle.
        if (id == 4 || id == 7 || id == 11)
        {
            return false;
        }
        if (id >= 17 && id!= 23)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Loads the per-pipe obstacle lists from a text asset once and hands out a random entry for a
/// given pipe, scene and tier.
/// </summary>
public class EndlessObstacleDada
{
    private List<PipeObstacleData> m_listData;

    public EndlessObstacleDada()
    {
        m_listData = new List<PipeObstacleData>();
        Init();
    }

    private void Init()
    {
        TextAsset tTextAsset = Resources.Load("Data/EndlessObstacleData") as TextAsset;
        string targetText = tTextAsset.text;
        tTextAsset = null;

        // One line per pipe. It reads one line fewer than arrPipePartName has names, and an empty
        // line gives a pipe with no lists.
        string[] extendDatas = targetText.Split('\n');
        for (int i = 0, count = CommonData.arrPipePartName.Length - 1; i < count; i++)
        {
            PipeObstacleData pipeData = new PipeObstacleData();
            if (!extendDatas[i].Equals(string.Empty))
            {
                string[] datas = extendDatas[i].Split(',');
                // Column 0 is skipped. Columns 1–2 are tagged scene 1, 3–4 scene 2, 5–6 scene 3
                // and 7–9 scene 4, and they are stored in order as lists 0 to 8.
                for (int j = 1; j <= 9; j++)
                {
                    int sceneIndexTo9 = 1;
                    if (j <= 2)
                    {
                        sceneIndexTo9 = 1;
                    }
                    else if (j >= 3 && j <= 4)
                    {
                        sceneIndexTo9 = 2;
                    }
                    else if (j >= 5 && j <= 6)
                    {
                        sceneIndexTo9 = 3;
                    }
                    else
                    {
                        sceneIndexTo9 = 4;
                    }

                    List<DataItem> dataItems = GetStepData(sceneIndexTo9, datas[j]);
                    pipeData.Add(dataItems);
                }
            }
            m_listData.Add(pipeData);
        }
    }

    private List<DataItem> GetStepData(int sceneId, string data)
    {
        if (data == string.Empty)
        {
            return null;
        }

        List<DataItem> listItem = new List<DataItem>();

        // The piece after the last ';' is dropped, so "2_5;3_1;" gives two items with levels 2 and
        // 3. An empty field gives null.
        string[] datas = data.Split(';');
        for (int i = 0, count = datas.Length - 1; i < count; i++)
        {
            DataItem item = new DataItem(sceneId, datas[i]);
            listItem.Add(item);
        }
        return listItem;
    }

    public DataItem GetObstacle(int pipeId, EuSceneType euSceneType, EuEndlessHard euHard)
    {
        // Pipe ids count from 1 into the loaded lines.
        PipeObstacleData pipeObstacleData = m_listData[pipeId - 1];
        List<DataItem> listItem = pipeObstacleData.GetListItem(euSceneType, euHard);

        if (listItem == null)
        {
            return null;
        }

        if (listItem.Count < 1)
        {
            return null;
        }

        // With int bounds Random.Range excludes the upper one, so each entry is equally likely.
        int index = Random.Range(0, listItem.Count);
        return listItem[index];
    }
}

public class PipeObstacleData
{
    private List<List<DataItem>> m_DataMgr;

    public PipeObstacleData()
    {
        m_DataMgr = new List<List<DataItem>>();
    }

    public void Add(List<DataItem> list)
    {
        m_DataMgr.Add(list);
    }

    public List<DataItem> GetListItem(EuSceneType sceneType, EuEndlessHard euHard)
    {
        if (euHard == EuEndlessHard.eu_none)
        {
            return null;
        }

        // City reads lists 0/1, forest 2/3, desert 4/5 and glacier 7/8, taking the second of each
        // pair for hard and the first for easy and normal. Any other scene falls back to list 0,
        // and eu_none has already returned null.
        int column = 0;
        switch (sceneType)
        {
            case EuSceneType.eu_scene_city:
                if (euHard == EuEndlessHard.eu_hard)
                {
                    column = 1;
                }
                else
                {
                    column = 0;
                }
                break;

            case EuSceneType.eu_scene_forest:
                if (euHard == EuEndlessHard.eu_hard)
                {
                    column = 3;
                }
                else
                {
                    column = 2;
                }
                break;

            case EuSceneType.eu_scene_desert:
                if (euHard == EuEndlessHard.eu_hard)
                {
                    column = 5;
                }
                else
                {
                    column = 4;
                }
                break;

            case EuSceneType.eu_scene_glacier_jokul:
                if (euHard == EuEndlessHard.eu_hard)
                {
                    column = 8;
                }
                else
                {
                    column = 7;
                }
                break;
        }
        return m_DataMgr[column];
    }
}

/// <summary>
/// One obstacle entry: "level_index" text plus the scene number of its column. "3_12" in a scene-2
/// column gives level 3, index 12, scene 2.
/// </summary>
public class DataItem
{
    public int m_iSceneNum;
    public int m_iLevelNum;
    public int m_iIndex;

    public DataItem(int sceneId, string data)
    {
        // An empty string leaves all three fields at 0.
        if (data == string.Empty)
        {
            return;
        }
        string[] datas = data.Split('_');

        
        m_iLevelNum = ConvertType.ToInt(datas[0]);
        m_iIndex = ConvertType.ToInt(datas[1]);
        m_iSceneNum = sceneId;
    }

    public override string ToString()
    {
        return string.Format("_{0}_{1}_{2}", m_iSceneNum, m_iLevelNum, m_iIndex);
    }
}
