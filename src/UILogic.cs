using UnityEngine;

// Base of the menu screens: binds buttons to this screen and receives their presses and clicks.
public abstract class UILogic : MonoBehaviour
{
    protected CGameDataMgr m_oGameData;
    protected EuUIType m_euUIType;
    // The screen to return to when this one closes.
    public EuUIType BackUI;

    protected void Init(GameObject obj, int iSign, bool bEnable = true)
    {
        BaseButton btn = obj.GetComponent<BaseButton>();
        if (btn == null) {
            btn = obj.AddComponent<BaseButton>();
        }
        btn.iSign = iSign;
        btn.m_oLogic = this;
        btn.enabled = bEnable;
    }

    // Closes this screen: the one it returns to takes the taps again.
    protected void CloseToBackUI()
    {
        UIMgr.Instance.m_euTopUI = BackUI;
        Destroy(gameObject);
    }

    // The text of this screen's label of that name.
    protected void SetText(string strName, object value)
    {
        transform.FindChild(strName).GetComponent<UILabel>().text = value.ToString();
    }

    // A button that no longer reacts to taps.
    protected void InactiveUI(GameObject obj)
    {
        obj.GetComponent<BaseButton>().enabled = false;
    }

    protected bool InputAndroidEscape()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public virtual void OnBtnClick(BaseButton obj) { }
    public virtual void OnBtnTouch(BaseButton obj) { }
    public virtual void OnBtnLeave(BaseButton obj) { }
    public virtual void OnBtnPress(BaseButton obj) { }
}
