using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of copies of one prefab: Pop reuses a pushed copy, or makes a new one; Push hides a copy
/// until it is popped again.
/// </summary>
public class CPropFactory
{
    protected string m_strClonePath;
    private GameObject m_objPrefab;
    private List<GameObject> m_listFree = new List<GameObject>();

    public CPropFactory(string path) : this(Resources.Load(path, typeof(GameObject)) as GameObject)
    {
        m_strClonePath = path;
    }

    public CPropFactory(GameObject prefab)
    {
        m_objPrefab = prefab;
        if (prefab != null) m_strClonePath = prefab.name;
    }

    public GameObject Pop()
    {
        if (m_listFree.Count > 0)
        {
            GameObject obj = m_listFree[m_listFree.Count - 1];
            m_listFree.RemoveAt(m_listFree.Count - 1);
            obj.SetActiveRecursively(true);
            return obj;
        }
        if (m_objPrefab == null) return null;
        return Object.Instantiate(m_objPrefab) as GameObject;
    }

    public void Push(GameObject obj)
    {
        obj.SetActiveRecursively(false);
        m_listFree.Add(obj);
    }

    // Destroys the pooled copies; the copies in use stay.
    public void Clear()
    {
        foreach (GameObject obj in m_listFree) Object.Destroy(obj);
        m_listFree.Clear();
    }
}
