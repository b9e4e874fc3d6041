using UnityEngine;

// A button of a UILogic screen: NGUI's camera sends it OnPress and OnClick, and it hands them on
// to its screen with its sign.
public class BaseButton : MonoBehaviour
{
    public int iSign;
    public UILogic m_oLogic;

    void OnPress(bool bPressed)
    {
        if (!enabled) return;
        if (bPressed) {
            m_oLogic.OnBtnTouch(this);
            m_oLogic.OnBtnPress(this);
        } else {
            m_oLogic.OnBtnLeave(this);
        }
    }

    void OnClick()
    {
        if (!enabled) return;
        m_oLogic.OnBtnClick(this);
    }
}
