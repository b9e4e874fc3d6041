using UnityEngine;

public class ShopUI : UILogic
{
    static ShopUI _instance;
    public static ShopUI Instance {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_shop_not_currency;
        m_oGameData = CGameDataMgr.Instance;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
