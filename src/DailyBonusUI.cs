using UnityEngine;

public class DailyBonusUI : UILogic
{
    static DailyBonusUI _instance;
    public static DailyBonusUI Instance {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_daily_bonus;
        m_oGameData = CGameDataMgr.Instance;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
