using UnityEngine;

// Opens and closes the menu screens: ActiveXUI instantiates the screen's view from Resources/UI
// under the UI root, which sets its Instance; InactiveXUI removes it.
public class UIMgr
{
    static UIMgr g_oInstance;
    public static UIMgr Instance {
        get {
            if (g_oInstance == null) {
                g_oInstance = new UIMgr();
            }
            return g_oInstance;
        }
    }

    // The screen that takes the taps now.
    public EuUIType m_euTopUI;

    public LevelTaskMgr m_oLevelTaskMgr = new LevelTaskMgr();

    Transform m_trsUIParent;

    // The scene's UI root holds every screen; a scene without one gets it here.
    public void InitUIParent()
    {
        GameObject obj = GameObject.Find(CommonData.UI_ROOT_NAME);
        if (obj == null) {
            obj = new GameObject(CommonData.UI_ROOT_NAME);
        }
        m_trsUIParent = obj.transform;
    }

    public void SetToChildObject(Transform trs)
    {
        trs.parent = m_trsUIParent;
    }

    GameObject ActiveUI(string strName)
    {
        GameObject obj = (GameObject)Object.Instantiate(Resources.Load("UI/" + strName, typeof(GameObject)));
        obj.name = strName;
        SetToChildObject(obj.transform);
        return obj;
    }

    void InactiveUI(MonoBehaviour ui)
    {
        if (ui != null) {
            Object.Destroy(ui.gameObject);
        }
    }

    public void ActiveFirstUI() { ActiveUI("FirstUI"); }
    public void InactiveFirstUI() { InactiveUI(FirstUI.Instance); }

    public void ActiveLoadingUI() { ActiveUI("LoadingUI"); }
    public void InactiveLoadingUI() { InactiveUI(LoadingUI.Instance); }

    public void ActiveSelectLevelUI()
    {
        m_euTopUI = EuUIType.enum_select_level;
        ActiveUI("SelectLevelUI");
    }

    public void ActiveEntryLevelUI() { ActiveUI("EntryLevelUI"); }

    // The rider, vehicle and accessory choice, over the entry screen, and the tuning screen it opens.
    public void ActiveSelectUI()
    {
        m_euTopUI = EuUIType.enum_select_roler;
        ActiveUI("SelectUI");
    }
    public DataAdjust ActiveDataAdjustUI() { return ActiveUI("DataAdjust").GetComponent<DataAdjust>(); }

    public void ActiveShopUI() { ActiveUI("ShopUI"); }
    public void ActiveDailyBonusUI() { ActiveUI("DailyBonusUI"); }
    public void ActiveTutorialUI() { ActiveUI("TutorialUI"); }

    public void ActiveSettingUI()
    {
        m_euTopUI = EuUIType.enum_setting;
        ActiveUI("SettingUI");
    }

    public void ActiveExitUI()
    {
        m_euTopUI = EuUIType.enum_exit;
        ActiveUI("ExitUI");
    }

    public void ActiveVRNoSupportHintUI()
    {
        m_euTopUI = EuUIType.enum_vr_no_support_hint;
        ActiveUI("VRNoSupportHintUI");
    }

    // The run's pause dialog; it closes itself on resume (PauseControl.DealResume).
    public void ActivePauseUI() { ActiveUI("PauseUI"); }

    // An error text that shows for a second, then closes itself through InactiveErrorFrameUI; a
    // new text closes the frame before it, with its pending close.
    ErrorFrame m_oErrorFrame;
    public void ActiveErrorFrameUI(string strInfo)
    {
        InactiveUI(m_oErrorFrame);
        m_oErrorFrame = ActiveUI("ErrorFrame").GetComponent<ErrorFrame>();
        m_oErrorFrame.ShowErrorInfo(strInfo);
    }
    public void InactiveErrorFrameUI() { InactiveUI(m_oErrorFrame); }

    // The run's screens: the controls, and the end, revive and result screens.
    public void ActiveGameControlUI() { ActiveUI("GameControlUI"); }
    public void ActiveEndUI() { ActiveUI("EndUI"); }
    public void ActiveReviveUI() { ActiveUI("ReviveUI"); }
    public void ActivesSpecialLevelUI() { ActiveUI("SpecialLevelUI"); }
    public void ActiveEndlessModeEndUI() { ActiveUI("EndlessModeUI"); }
    public void ActiveVRModeResultUI() { ActiveUI("VRModeResultUI"); }

    // Leaves the run for the start scene, which opens that screen.
    public void LoadStartScene(EuUIType euShowUI)
    {
        StartSceneGameMgr.g_euShowUIType = euShowUI;
        Application.LoadLevel(CommonData.START_SCENE_NAME);
    }

    // iLevelIndex counts from 0; the selection is kept 1-based, its scene and track following.
    public void SetSelectLevelData(int iLevelIndex)
    {
        SelectLevelUI.SelectLevel(iLevelIndex + 1);
    }
}
