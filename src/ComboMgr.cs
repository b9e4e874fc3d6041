using UnityEngine;

// The run's combo counter: the coins taken in a row, shown from the second on.
public class ComboMgr : MonoBehaviour
{
    UILabel m_labelCount;

    void Awake()
    {
        m_labelCount = GetComponent<UILabel>();
        m_labelCount.text = "";
    }

    public void UpdateCount(int iCount)
    {
        m_labelCount.text = iCount > 1 ? iCount + " COMBO" : "";
    }
}
