/*
 * Pools prop objects by kind: CPropItem only forwards Push and Pop to CPropFactory, and
 * CPropItemPool builds one CPropItem per path in CommonData.m_strPropPath and uses an EuProp value
 * as the array index.
 */
using UnityEngine;

public class CPropItem : CPropFactory
{
    public CPropItem( string strPath)
        : base(strPath)
    { }
    public CPropItem(GameObject prefab)
        : base(prefab)
    { }
    public void Push(GameObject objItem)
    {
        base.Push(objItem);
    }
    public GameObject Pop()
    {
        return base.Pop();
    }
}

public class CPropItemPool
{
    //道具数量
    private int m_iPropCount = 0;
    //道具
    private CPropItem[] m_arrPropItem;

    public CPropItemPool()
    {
        // The array has one slot per prop path, so each EuProp value passed in must lie between 0
        // and the path count minus 1.
        m_iPropCount = CommonData.m_strPropPath.Length;
        m_arrPropItem = new CPropItem[m_iPropCount];
        for (int i = 0; i < m_iPropCount; ++i)
        {
            m_arrPropItem[i] = new CPropItem(CommonData.m_strPropPath[i]);
        }
    }

    public void Push(GameObject objProp, EuProp euProp)
    {
        // Null objects and eu_prop_default are ignored here, and Pop returns null for
        // eu_prop_default.
        if (objProp != null && euProp != EuProp.eu_prop_default)
        {
            int iKey = (int)euProp;
            m_arrPropItem[iKey].Push(objProp);
        }
    }

    public GameObject Pop(EuProp euProp)
    {
        if (euProp != EuProp.eu_prop_default)
        {
            int iKey = (int)euProp;
            return m_arrPropItem[iKey].Pop();
        }
        return null;
    }
}
