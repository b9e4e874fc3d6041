using UnityEngine;

public class SettingUI : UILogic
{
    static SettingUI _instance;
    public static SettingUI Instance {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_setting;
        m_oGameData = CGameDataMgr.Instance;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
