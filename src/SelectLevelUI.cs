using UnityEngine;

// The level list: a button for each level, counted from 1 through the scenes in play order, ten
// tracks a scene. A level's button chooses it and opens its entry screen over the list.
public class SelectLevelUI : UILogic
{
    static SelectLevelUI _instance;
    public static SelectLevelUI Instance {
        get { return _instance; }
    }

    // The chosen level, counted from 1.
    public static int g_SelectLevelId = 1;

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
            GameObject obj = new GameObject("BtnLevel" + i);
            obj.transform.parent = transform;
            Init(obj, i);
        }
    }

    public override void OnBtnClick(BaseButton obj)
    {
        UIMgr mgr = UIMgr.Instance;
        if (mgr.m_euTopUI != m_euUIType) {
            return;
        }
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        SelectLevel(obj.iSign);
        mgr.m_euTopUI = EuUIType.enum_entry_level;
        mgr.ActiveEntryLevelUI();
        EntryLevelUI.Instance.BackUI = EuUIType.enum_select_level;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
