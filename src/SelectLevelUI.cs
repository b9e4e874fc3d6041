using UnityEngine;

// The level list: a button for each level, counted from 1 through the scenes in play order, ten
// tracks a scene. A level's button chooses it and opens its entry screen over the list; the
// buttons of endless mode and the special levels start them.
public class SelectLevelUI : UILogic
{
    static SelectLevelUI _instance;
    public static SelectLevelUI Instance {
        get { return _instance; }
    }

    // The chosen level, counted from 1.
    public static int g_SelectLevelId = 1;

    // Past the levels' buttons: endless mode in the chosen level's scene, and the coin and gems
    // levels, which play forest's and desert's tenth track.
    const int BTN_ENDLESS = 900;
    const int BTN_SPECIAL_COIN = 901;
    const int BTN_SPECIAL_GEMS = 902;
    const int SPECIAL_COIN_LEVEL = 10;
    const int SPECIAL_GEMS_LEVEL = 20;

    public const int LEVEL_COUNT_IN_SCENE = 10;
    static readonly EuSceneType[] LEVEL_SCENE = {
        EuSceneType.eu_scene_forest, EuSceneType.eu_scene_desert,
        EuSceneType.eu_scene_glacier_jokul, EuSceneType.eu_scene_city };
    public static int LevelCount {
        get { return LEVEL_SCENE.Length * LEVEL_COUNT_IN_SCENE; }
    }

    // A level's scene and its track there (Data/PipeData/{scene}_{index + 1}) follow from its number.
    public static void SelectLevel(int iLevelId)
    {
        g_SelectLevelId = iLevelId;
        GameMgr.g_euSceneType = LEVEL_SCENE[(iLevelId - 1) / LEVEL_COUNT_IN_SCENE];
        SelectUI.m_iSelectLevelIndex = (iLevelId - 1) % LEVEL_COUNT_IN_SCENE;
    }

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_select_level;
        m_oGameData = CGameDataMgr.Instance;
        for (int i = 1; i <= LevelCount; i++) {
            AddButton("BtnLevel" + i, i);
        }
        AddButton("BtnEndless", BTN_ENDLESS);
        // The special levels while today's play of one is unused.
        if (!m_oGameData.IsSpecialLevelPlayed()) {
            AddButton("BtnSpecialCoin", BTN_SPECIAL_COIN);
            AddButton("BtnSpecialGems", BTN_SPECIAL_GEMS);
        }
    }

    void AddButton(string strName, int iSign)
    {
        GameObject obj = new GameObject(strName);
        obj.transform.parent = transform;
        Init(obj, iSign);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        UIMgr mgr = UIMgr.Instance;
        if (mgr.m_euTopUI != m_euUIType) {
            return;
        }
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        if (obj.iSign > LevelCount) {
            PlayLevelType(obj.iSign);
            return;
        }
        SelectLevel(obj.iSign);
        mgr.m_euTopUI = EuUIType.enum_entry_level;
        mgr.ActiveEntryLevelUI();
        EntryLevelUI.Instance.BackUI = EuUIType.enum_select_level;
    }

    // Endless mode and the special levels have no tasks to show: they go straight through the
    // shift scene. A special level started counts as the day's play.
    void PlayLevelType(int iSign)
    {
        switch (iSign) {
            case BTN_ENDLESS:
                SelectLevel(g_SelectLevelId);
                GameMgr.g_euLevelType = EuLevelType.eu_endless_level;
                EntryLevelUI.Play();
                break;
            case BTN_SPECIAL_COIN:
            case BTN_SPECIAL_GEMS:
                bool bCoin = iSign == BTN_SPECIAL_COIN;
                SelectLevel(bCoin ? SPECIAL_COIN_LEVEL : SPECIAL_GEMS_LEVEL);
                GameMgr.g_euLevelType = bCoin ? EuLevelType.eu_special_level_coin : EuLevelType.eu_special_level_gems;
                if (EntryLevelUI.Play()) {
                    m_oGameData.CountSpecialLevelPlayed();
                }
                break;
        }
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
