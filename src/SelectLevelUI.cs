using UnityEngine;

public class SelectLevelUI : UILogic
{
    static SelectLevelUI _instance;
    public static SelectLevelUI Instance {
        get { return _instance; }
    }

    // The chosen level, counted from 1.
    public static int g_SelectLevelId = 1;

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_select_level;
        m_oGameData = CGameDataMgr.Instance;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
