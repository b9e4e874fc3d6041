using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of danger markers (PrefabMgr.m_RevealDanger) that coconut casters and ice triggers put on
/// the pipe where something will fall.
/// </summary>
public class RevealDangerMgr
{
    private static RevealDangerMgr g_oInstance;
    private Stack<GameObject> m_stackFree = new Stack<GameObject>();

    public static RevealDangerMgr Instance
    {
        get
        {
            if (g_oInstance == null)
            {
                g_oInstance = new RevealDangerMgr();
            }
            return g_oInstance;
        }
    }

    public GameObject Pop()
    {
        GameObject obj = null;
        // Markers destroyed with their scene are skipped.
        while (obj == null && m_stackFree.Count > 0)
        {
            obj = m_stackFree.Pop();
        }
        if (obj == null)
        {
            obj = Object.Instantiate(PrefabMgr.GetInstance().m_RevealDanger) as GameObject;
        }
        obj.SetActiveRecursively(true);
        return obj;
    }

    public void Push(GameObject obj)
    {
        obj.SetActiveRecursively(false);
        m_stackFree.Push(obj);
    }
}
