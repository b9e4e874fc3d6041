using UnityEngine;

// The run's combo counter: the coins taken in a row, shown from the second on.
public class ComboMgr : MonoBehaviour
{
    UILabel m_lblCount;

    void Awake()
    {
        m_lblCount = GetComponent<UILabel>();
        m_lblCount.text = "";
    }

    public void UpdateCount(int iCount)
    {
        m_lblCount.text = iCount > 1 ? iCount + " COMBO" : "";
    }
}
