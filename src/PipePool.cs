/*
 * Keeps one Pipe store per entry of CommonData.arrPipePartName, each built with the prefab at the
 * same index of PrefabMgr.m_arrPipePart, and uses an EuPipeNum value as the array index. Push
 * ignores out-of-range values and Pop returns null for them.
 */
using UnityEngine;

public class PipePool 
{
    private Pipe[] m_arrPipe;
    public PipePool()
    {
        InitData();
    }
    private void InitData()
    {
        int count = CommonData.arrPipePartName.Length;
        m_arrPipe = new Pipe[count];
        PrefabMgr prefabMgr = PrefabMgr.GetInstance();
        for (int i = 0; i < count; ++i)
        {
            m_arrPipe[i] = new Pipe(CommonData.arrPipePartName[i],prefabMgr.m_arrPipePart[i]);
        }
    }
    public void Push(GameObject objPipe, EuPipeNum pipeNum)
    {
        int iKey = (int)pipeNum;
        if (iKey < 0 || iKey >= m_arrPipe.Length) return;
        //重置变化的管道元素的名字
        string objName = objPipe.name;
        //修改变化的管道名字，然后重新命名
        foreach (Transform child in objPipe.GetComponentInChildren<Transform>())
        {
            if(objName.Equals(child.name))
            {
                // Restores the NewComponent prefix that PipeMgr's builders search for, after they
                // renamed this child to the piece's name; for example, key 3 gives
                // "NewComponent2".
                child.name = string.Format("NewComponent{0}", iKey - 1);
                break;
            }
        }
        m_arrPipe[iKey].Push(objPipe);
    }
    public GameObject Pop(EuPipeNum pipeNum)
    {
        int iKey = (int)pipeNum;
        if (iKey < 0 || iKey >= m_arrPipe.Length) return null;
        return m_arrPipe[iKey].Pop();
    }
    public void Clear()
    {
        int i = 0;
        for (int iMax = m_arrPipe.Length; i < iMax; ++i)
        {
            if (m_arrPipe[i] != null)
            {
                m_arrPipe[i].Clear();
            }
        }
        m_arrPipe = null;
    }
   
}
