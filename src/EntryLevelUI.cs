using UnityEngine;

// The screen before a level starts: the level's number and its three tasks, the rider, vehicle and
// accessory choice, and Play, which spends one energy and leaves through the shift scene for the
// game scene. It pops in with a scale animation when asked to.
public class EntryLevelUI : UILogic
{
    const int BTN_PLAY = 700;
    const int BTN_BACK = 701;
    const int BTN_SELECT = 702;

    static EntryLevelUI _instance;
    public static EntryLevelUI Instance {
        get { return _instance; }
    }

    public static bool m_bPlayScaleAnim;

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_entry_level;
        m_oGameData = CGameDataMgr.Instance;
        LevelTask oLevelTask = UIMgr.Instance.m_oLevelTaskMgr.GetLevelTaskInfo(SelectLevelUI.g_SelectLevelId - 1);
        transform.FindChild("txtLevel").GetComponent<UILabel>().text = "LEVEL " + SelectLevelUI.g_SelectLevelId;
        transform.FindChild("txtTask1").GetComponent<UILabel>().text = oLevelTask.GetTaskDescribe_1();
        transform.FindChild("txtTask2").GetComponent<UILabel>().text = oLevelTask.GetTaskDescribe_2();
        transform.FindChild("txtTask3").GetComponent<UILabel>().text = oLevelTask.GetTaskDescribe_3();
        Init(transform.FindChild("BtnPlay").gameObject, BTN_PLAY);
        Init(transform.FindChild("BtnBack").gameObject, BTN_BACK);
        Init(transform.FindChild("BtnSelect").gameObject, BTN_SELECT);
    }

    void Start()
    {
        if (m_bPlayScaleAnim) {
            m_bPlayScaleAnim = false;
            GetComponent<TweenScale>().PlayForward();
        }
    }

    public override void OnBtnClick(BaseButton obj)
    {
        if (UIMgr.Instance.m_euTopUI != m_euUIType) {
            return;
        }
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        switch (obj.iSign) {
            case BTN_PLAY:
                PlayLevel();
                break;
            case BTN_BACK:
                CloseToBackUI();
                break;
            case BTN_SELECT:
                UIMgr.Instance.ActiveSelectUI();
                break;
        }
    }

    // Play, and the choice screen's Go: the level chosen, as a normal level.
    public void PlayLevel()
    {
        // The entry path may have moved g_SelectLevelId on: its scene and track follow.
        SelectLevelUI.SelectLevel(SelectLevelUI.g_SelectLevelId);
        GameMgr.g_euLevelType = EuLevelType.eu_normal_level;
        Play();
    }

    // A play spends one energy and leaves through the shift scene for the game scene; with none
    // left it does not start.
    public static bool Play()
    {
        if (!CGameDataMgr.Instance.UseEnergy()) {
            UIMgr.Instance.ActiveErrorFrameUI("No energy left");
            return false;
        }
        ShiftSceneMgr.g_bVRMode = false;
        ShiftSceneMgr.g_euToSceneType = EuToSceneType.eu_game_scene;
        Application.LoadLevel(CommonData.SHIFT_SCENE_NAME);
        return true;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
