using UnityEngine;

public class ShopUI : UILogic
{
    const int BTN_BACK = 920;

    static ShopUI _instance;
    public static ShopUI Instance {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_shop_not_currency;
        m_oGameData = CGameDataMgr.Instance;
        Init(transform.FindChild("BtnBack").gameObject, BTN_BACK);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        // The start scene may have opened the shop alone: the level list it returns to comes up.
        if (BackUI == EuUIType.enum_select_level && SelectLevelUI.Instance == null) {
            UIMgr.Instance.ActiveSelectLevelUI();
        }
        CloseToBackUI();
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
