using UnityEngine;

// The rider, vehicle and accessory choice, opened from a level's entry screen: a button for each
// rider, vehicle and accessory that RolerData's tables hold (a vehicle or accessory at the level
// the player owns) and one for no vehicle and no accessory. Go starts the level as the entry
// screen's Play does; Adjust opens the tuning screen in this screen's place. The vehicle and
// accessory indices count from 1, with 0 for none; the rider and level indices count from 0.
public class SelectUI : UILogic
{
    public static int m_iSelectRolerIndex;
    public static int m_iSelectCarrierIndex;
    public static int m_iSelectDecorationIndex;
    public static int m_iSelectLevelIndex;

    const int BTN_GO = 1000;
    const int BTN_ADJUST = 1001;
    // A choice button's sign is its group's base plus its index.
    const int BTN_ROLER = 1100;
    const int BTN_CARRIER = 1200;
    const int BTN_ORNAMENT = 1300;
    // A vehicle or accessory has three levels, a row of its table each.
    const int LEVEL_COUNT = 3;

    DataAdjust m_oDataAdjust;

    void Awake()
    {
        m_euUIType = EuUIType.enum_select_roler;
        m_oGameData = CGameDataMgr.Instance;
        Init(transform.FindChild("BtnGo").gameObject, BTN_GO);
        Init(transform.FindChild("BtnAdjust").gameObject, BTN_ADJUST);
        RolerData oRolerData = new RolerData();
        for (int i = 0; oRolerData.m_oRolerData.GetData(i) != null; i++) {
            AddChoice("BtnRoler" + i, BTN_ROLER + i, oRolerData.m_oRolerData.GetData(i).strName);
        }
        AddChoices("BtnCarrier", BTN_CARRIER, oRolerData.m_oCarrierData, m_oGameData.GetVehicleLevel);
        AddChoices("BtnOrnament", BTN_ORNAMENT, oRolerData.m_oOrnamentData, m_oGameData.GetOrnamentLevel);
    }

    // None, then each vehicle or accessory of the table at the level the player owns (index from 0).
    void AddChoices(string strName, int iSign, SlideDataMgr oTable, System.Func<int, int> dgOwnedLevel)
    {
        AddChoice(strName + 0, iSign, "none");
        for (int i = 1; oTable.GetData((i - 1) * LEVEL_COUNT) != null; i++) {
            int iRow = (i - 1) * LEVEL_COUNT + dgOwnedLevel(i - 1) - 1;
            AddChoice(strName + i, iSign + i, oTable.GetData(iRow).strName);
        }
    }

    // A button with its label, the table's name for what it chooses.
    void AddChoice(string strName, int iSign, string strText)
    {
        GameObject obj = new GameObject(strName);
        obj.transform.parent = transform;
        obj.AddComponent<UILabel>().text = strText;
        Init(obj, iSign);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        if (UIMgr.Instance.m_euTopUI != m_euUIType) {
            return;
        }
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        switch (obj.iSign) {
            case BTN_GO:
                EntryLevelUI.Instance.PlayLevel();
                return;
            case BTN_ADJUST:
                // The tuning screen hides this one and its Back shows it again.
                if (m_oDataAdjust == null) {
                    m_oDataAdjust = UIMgr.Instance.ActiveDataAdjustUI();
                    m_oDataAdjust.objSelectUI = gameObject;
                }
                DataAdjust.InitBaseData(m_iSelectRolerIndex);
                gameObject.SetActiveRecursively(false);
                m_oDataAdjust.gameObject.SetActiveRecursively(true);
                m_oDataAdjust.SendMessage("Enable");
                return;
        }
        if (obj.iSign >= BTN_ORNAMENT) {
            m_iSelectDecorationIndex = obj.iSign - BTN_ORNAMENT;
        } else if (obj.iSign >= BTN_CARRIER) {
            m_iSelectCarrierIndex = obj.iSign - BTN_CARRIER;
        } else {
            m_iSelectRolerIndex = obj.iSign - BTN_ROLER;
        }
        Debug.Log("[select] " + obj.GetComponent<UILabel>().text);
    }
}
