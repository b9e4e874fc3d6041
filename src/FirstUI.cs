/*
 * Builds and runs the game's title screen. Awake instantiates a panel without buttons, a pipe
 * model and, except on the small-phone configuration, a boy panel. It then finds four buttons by
 * name, tags each with a numeric id and hides them. Start runs a timed sequence through Invoke:
 * the boy animation, the title at 0.5 s, the title tail at 0.7 s and the buttons at 1.4 s,
 * followed by the Start-button pulse and, while the tutorial is unfinished, the tutorial finger.
 * Clicks are routed by button id in OnBtnClick, and touch and leave pause and resume the pulse.
 */
using UnityEngine;

public class FirstUI : UILogic {

    /// <summary>
    /// Destroys each object that Awake instantiated on its own. The static reference is cleared
    /// only while it still points here, so a newer FirstUI that has already set itself in Awake
    /// keeps its reference.
    /// </summary>
    void OnDestroy() {
        if (objBoyPanel != null) {
            Destroy(objBoyPanel);
            objBoyPanel = null;
        }
        
        if (objPipeModelParent != null) {
            Destroy(objPipeModelParent);
            objPipeModelParent = null;
        }

        if (objNoBtnPanel != null) {
            Destroy(objNoBtnPanel);
            objNoBtnPanel = null;
        }

        if (_instance == this) {
            _instance = null;
        }
    }

    public static FirstUI Instance {
        get { return _instance; }
    }

    void Awake() {
        // Set unconditionally, so the most recently awakened FirstUI is the one Instance returns.
        _instance = this;

        objNoBtnPanel = (GameObject)Instantiate(Resources.Load("UI/FirstUINoBtn", typeof(GameObject)));
        UIMgr.Instance.SetToChildObject(objNoBtnPanel.transform);

        Transform trsTmpContainer = objNoBtnPanel.transform.FindChild("Container");
        m_trsDownWater = trsTmpContainer.FindChild("TextureWaterDown");

        m_oGameData = CGameDataMgr.Instance;
        m_euUIType = EuUIType.enum_first_ui;

        objPipeModelParent = (GameObject)Instantiate(Resources.Load("UI/shui_pian", typeof(GameObject)));
        objPipeModelParent.transform.position = new Vector3(0.03f, 0.1097174f, -0.867f);
        objPipeModelParent.transform.eulerAngles = new Vector3(64.234f, 359.5372f, 196.013f);

        // With no boy panel on small phones, FirstUIBoyPanel.Instance can be null, which is why
        // PlayBoyAnim and AddPingpongAnim check it; the lower water texture is hidden instead.
        if (CGameDataMgr.g_euPhoneConfig != EuPhoneConfiguration.eu_config_smallphone) {
            objBoyPanel = (GameObject)Instantiate(Resources.Load("UI/FirstUIChildBoy", typeof(GameObject)));
            UIMgr.Instance.SetToChildObject(objBoyPanel.transform);
        } else {
            m_trsDownWater.gameObject.SetActiveRecursively(false);
        }
        
        // GetComponentInChildren<Transform>() returns this object's own Transform, and enumerating
        // a Transform yields its direct children, so only direct children named exactly as below
        // are matched.
        foreach (Transform tr in transform.GetComponentInChildren<Transform>()) {
            GameObject obj = tr.gameObject;
            switch (tr.name) {
                case "BtnMoregame":
                    Init(obj, 792, true);
                    objMoregame = obj;
                    obj.SetActiveRecursively(false);
                    break;
                case "BtnSet":
                    Init(obj, 791, true);
                    objSet = obj;
                    obj.SetActiveRecursively(false);
                    break;
                case "BtnStart":
                    Init(obj, 790, true);
                    objStart = obj;
                    obj.SetActiveRecursively(false);
                    break;
                case "BtnVRPlay":
                    Init(obj, 6000, true);
                    objVRPlay = obj;
                    obj.SetActiveRecursively(false);
                    break;
            }
        }
        // Awake needs a direct child named BtnMoregame, since objMoregame is dereferenced below
        // without a null check.
        trsTitle = trsTmpContainer.FindChild("TextureTitle");
        trsTitleTail = trsTmpContainer.FindChild("TextureTitleTail");
        trsTitleTail.gameObject.active = false;
        m_spriteMoreGameHint = objMoregame.transform.FindChild("SpriteHint").GetComponent<UISprite>();
        // The hint sprite stays visible until the player has opened More Games once (see case
        // 792).
        if (m_oGameData.IsCompleteEnterOnceMoreGame()) {
            m_spriteMoreGameHint.enabled = false;
        }
    }

    void Start() {
        PlayBoyAnim();
        // Invoke calls these methods by name as strings, so renaming any of them stops its step
        // silently.
        Invoke("PlayTitleAnim", 0.5f);
        Invoke("PlayTitleTailAnim", 0.7f);

        Invoke("ActiveButton", 1.4f);
    }

    // 男孩抖动
    void PlayBoyAnim() {
        if (FirstUIBoyPanel.Instance != null) {
            FirstUIBoyPanel.Instance.PlayFallAnim();
        }
    }

    // 标题缓入
    void PlayTitleAnim() {
        trsTitle.GetComponent<TweenPosition>().PlayForward();
    }

    // 标题尾巴缓入
    void PlayTitleTailAnim() {
        trsTitleTail.gameObject.active = true;
        trsTitleTail.GetComponent<TweenPosition>().PlayForward();
    }

    void ActiveButton() {
        // 按紐缓入
        objStart.SetActiveRecursively(true);
        // This GetComponent finds the prefab's own TweenScale, because AddPingpongAnim adds a
        // second one to objStart only 0.1 s later.
        objStart.GetComponent<TweenScale>().PlayForward();

        objVRPlay.SetActiveRecursively(true);
        objVRPlay.GetComponent<TweenScale>().PlayForward();

        objSet.SetActiveRecursively(true);
        objSet.GetComponent<TweenScale>().PlayForward();

        objMoregame.SetActiveRecursively(true);
        objMoregame.GetComponent<TweenScale>().PlayForward();

        Invoke("AddPingpongAnim", 0.1f);

        if (!m_oGameData.IsFinishTutorial()) {
            Invoke("ShowTutorial", 0.5f);
        }
    }

    /// <summary>
    /// If no TutorialUI exists it is activated through UIMgr, and then a finger is pointed at the
    /// Start button. The tutorial advances only when its next step is eu_enter_level.
    /// </summary>
    public void ShowTutorial() {
        if (m_oGameData.IsFinishTutorial()) {
            return;
        }

        if (TutorialUI.Instance == null) {
            UIMgr.Instance.ActiveTutorialUI();
        }

        TutorialUI.Instance.ActiveFinger(objStart.transform.localPosition, objStart.transform);

        if (m_oGameData.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_enter_level) {
            m_oGameData.m_oTutorialControl.EnableToNextStepTask();
        }
    }

    /// <summary>
    /// Adds a fresh TweenScale that pulses Start between scale 1 and 1.1 over 0.8 s in ping-pong;
    /// OnBtnTouch and OnBtnLeave control it through m_oStartScale.
    /// </summary>
    void AddPingpongAnim() {
        m_oStartScale = objStart.AddComponent<TweenScale>();
        m_oStartScale.from = Vector3.one;
        m_oStartScale.to = new Vector3(1.1f, 1.1f, 1.1f);
        m_oStartScale.duration = 0.8f;
        m_oStartScale.style = TweenScale.Style.PingPong;
        m_oStartScale.PlayForward();

        if (FirstUIBoyPanel.Instance != null) {
            FirstUIBoyPanel.Instance.BeginWaveAnim();
        }

        Platform.ShowFeatureView();
    }

    void Update() {
        // Escape first closes the small full-screen view if it is showing. Only when that view is
        // not showing does it hide the feature view, request a full-screen ad with "13" and open
        // the exit UI.
        if (InputAndroidEscape()) {
            if (Platform.IsFullScreenSmallShowing()) {
                Platform.HideFullScreenSmall();
            } else {
				Platform.HideFeatureView();

				Debug.Log("+++ FirstUI.Update()");
				Adunion4Unity.Instance.ShowFullScreenAd("13");

                UIMgr.Instance.ActiveExitUI();
            }
        }
    }

    public override void OnBtnTouch(BaseButton obj) {
        switch (obj.iSign) {
            case 790:
                // Pausing the idle ping-pong pulse while Start is pressed; OnBtnLeave turns it
                // back on. Before the pulse is added (0.1 s after the buttons) there is none to pause.
                if (m_oStartScale != null) {
                    m_oStartScale.enabled = false;
                }
                break;
        }
    }

    public override void OnBtnClick(BaseButton obj) {
        // While the tutorial is unfinished, every button but Start (790) is ignored, and no sound
        // plays.
        if (!m_oGameData.IsFinishTutorial()) {
            if (obj.iSign != 790) {
                return;
            }
        }

        // The sound plays before the top-UI check, so a click while another UI is on top makes a
        // sound but has no other effect.
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        UIMgr mgr = UIMgr.Instance;
        if (mgr.m_euTopUI != m_euUIType) {
            return;
        }

        switch (obj.iSign) {
            case 790:
                if (!m_oGameData.IsFinishTutorial()) {
                    if (m_oGameData.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_enter_level) {   // 转到选关卡界面
                        // The finger comes only 0.5 s after the buttons, so an earlier click finds none.
                        if (TutorialUI.Instance != null) {
                            TutorialUI.Instance.InactiveFinger();
                        }
                        m_oGameData.m_oTutorialControl.SetNextStepTask();
                    }
                }
                // Leaves for level selection, hiding the pipe model and the panel without buttons,
                // which are separate objects and are not hidden with this UI.
                mgr.InactiveFirstUI();
                mgr.ActiveSelectLevelUI();
                if (objPipeModelParent != null) {
                    objPipeModelParent.SetActiveRecursively(false);
                }
                objNoBtnPanel.SetActiveRecursively(false);
				Platform.HideFeatureView();

				Debug.Log("+++ FirstUI.OnBtnClick(BaseButton)");
				Adunion4Unity.Instance.ShowFullScreenAd("15");

                break;
            case 791:
                mgr.ActiveSettingUI();
                // BackUI is set after ActiveSettingUI, which relies on SettingUI.Instance already
                // existing once that call returns.
                SettingUI.Instance.BackUI = EuUIType.enum_first_ui;
                break;
            case 792:
                Platform.ShowMoreGames();
                // The hint is cleared and its state saved only on the first visit, and later
                // clicks just open More Games.
                if (!m_oGameData.IsCompleteEnterOnceMoreGame()) {
                    m_spriteMoreGameHint.enabled = false;
                    m_oGameData.SetEnterMoreGameHint();
                }
                break;
            case 6000:
                UIMgr.Instance.ActiveVRNoSupportHintUI();
                break;
        }
    }

    /// <summary>
    /// Starts VR mode at VR level index 0 and passes that level's ID minus one to
    /// SetSelectLevelData. The static flags are set before LoadLevel so the shift scene can read
    /// them.
    /// </summary>
    public void EnterVR() {
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        GameMgr.g_euLevelType = EuLevelType.eu_vr_level;

        m_oGameData.m_iCurVRLevelIndex = 0;
        UIMgr.Instance.SetSelectLevelData(CommonData.GetVRModeLevelID(m_oGameData.m_iCurVRLevelIndex) - 1);
        
        ShiftSceneMgr.g_bVRMode = true;
        ShiftSceneMgr.g_euToSceneType = EuToSceneType.eu_vr_scene;
        
        Platform.HideFeatureView();
        Application.LoadLevel(CommonData.SHIFT_SCENE_NAME);
    }

    public override void OnBtnLeave(BaseButton obj) {
        switch (obj.iSign) {
            case 790:
                // Re-enables and restarts the pulse paused by OnBtnTouch. It stays null until
                // AddPingpongAnim has run.
                if (m_oStartScale != null) {
                    m_oStartScale.enabled = true;
                    m_oStartScale.PlayForward();
                }
                break;
        }
    }

    Transform trsTitle;
    Transform trsTitleTail;
    GameObject objMoregame;
    GameObject objSet;
    GameObject objStart;
    GameObject objVRPlay;
    GameObject objPipeModelParent;
    /// <summary>
    /// The ping-pong pulse on Start, null until AddPingpongAnim runs 1.5 s after Start().
    /// </summary>
    TweenScale m_oStartScale;
    UISprite m_spriteMoreGameHint;

    public AnimationCurve m_animationCurve;

    GameObject objBoyPanel;

    public Transform m_trsDownWater;

    /// <summary>
    /// Backs Instance, and is cleared in OnDestroy only while it still refers to this component.
    /// </summary>
    static FirstUI _instance;

    GameObject objNoBtnPanel;

    public bool isFirstOpen;
}
