using System.Collections;
using UnityEngine;

// The run's screen: coins, the combo counter, the countdown that starts the slide, and the pause,
// camera-view, shield and touch-steering buttons, in VR the tap that starts the run-up, and a tap
// elsewhere on the screen is the jump QTE's.
public class GameControlUI : UILogic
{
    const int BTN_PAUSE = 600;
    const int BTN_SHIFT_VIEW = 601;
    const int BTN_SHIELD = 602;
    const int BTN_LEFT = 603;
    const int BTN_RIGHT = 604;
    const int BTN_START = 605;
    const int BTN_TAP_SCREEN = 606;

    static GameControlUI _instance;
    public static GameControlUI Instance {
        get { return _instance; }
    }

    public ComboMgr m_oComboMgr;
    public Transform m_trsShiftViewBtn;
    Transform m_trsShieldBtn;
    UILabel m_labelCoin;
    UILabel m_labelCountdown;
    GameObject m_objBallWarning;
    GameMgr m_oGameMgr;

    void Awake()
    {
        _instance = this;
        m_oGameMgr = GameMgr.Instance;
        m_labelCoin = transform.FindChild("txtCoin").GetComponent<UILabel>();
        m_labelCountdown = transform.FindChild("txtCountdown").GetComponent<UILabel>();
        m_oComboMgr = transform.FindChild("Combo").GetComponent<ComboMgr>();
        m_objBallWarning = transform.FindChild("BallWarning").gameObject;
        m_objBallWarning.SetActive(false);
        // The ink starts hidden, so it wakes only when shown: its instance is set here.
        SprayInk.m_oInstance = transform.FindChild("SprayInk").GetComponent<SprayInk>();
        m_trsShiftViewBtn = transform.FindChild("BtnShiftView");
        m_trsShieldBtn = transform.FindChild("BtnShield");
        Init(transform.FindChild("BtnPause").gameObject, BTN_PAUSE);
        Init(m_trsShiftViewBtn.gameObject, BTN_SHIFT_VIEW);
        Init(m_trsShieldBtn.gameObject, BTN_SHIELD);
        Init(transform.FindChild("BtnLeft").gameObject, BTN_LEFT);
        Init(transform.FindChild("BtnRight").gameObject, BTN_RIGHT);
        Init(transform.FindChild("TapScreen").gameObject, BTN_TAP_SCREEN);
        // Only a VR rider waits for the start tap before its run-up.
        GameObject objStart = transform.FindChild("BtnStart").gameObject;
        Init(objStart, BTN_START);
        objStart.SetActive(ShiftSceneMgr.g_bVRMode);
    }

    void Start()
    {
        Player.GetInstance().InitControlUI(this);
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }

    public void UpdateCoin()
    {
        m_labelCoin.text = Player.GetInstance().CoinCount.ToString();
    }

    public void ResetComboState()
    {
        m_oComboMgr.UpdateCount(0);
    }

    // The countdown once the rider sits at the slide start; at GO the slide begins.
    public void ShowGo()
    {
        StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        for (int i = 3; i > 0; i--) {
            m_labelCountdown.text = i.ToString();
            Debug.Log("[game] countdown " + i);
            yield return new WaitForSeconds(1f);
        }
        m_labelCountdown.text = "";
        Debug.Log("[game] GO");
        m_oGameMgr.m_euGameState = EU_GAME_STATE.enum_game_state_running;
        Player.GetInstance().ResetPhysicProperty(false, true);
        CameraFollow.GetInstance().ExecuteOffCoroutine();
        CalculateTime.GetInstance().BeginCurSlideTime();
    }

    // A tutorial hint holds the run until the player does what it asks.
    public void SetPauseState()
    {
        m_oGameMgr.m_euGameState = EU_GAME_STATE.enum_game_state_pause;
        Time.timeScale = 0f;
    }

    public void ReSetPauseState()
    {
        m_oGameMgr.m_euGameState = EU_GAME_STATE.enum_game_state_running;
        Time.timeScale = 1f;
    }

    public void ActiveUseShield()
    {
        TutorialUI.Instance.ActiveFinger(m_trsShieldBtn.localPosition, m_trsShieldBtn);
    }

    // A ball comes down the pipe in 2 s.
    public void ActiveBallWarning()
    {
        m_objBallWarning.SetActive(true);
        Invoke("HideBallWarning", 2f);
    }

    void HideBallWarning()
    {
        m_objBallWarning.SetActive(false);
    }

    // The back key pauses the run as the pause button does; the pause dialog's own back key resumes.
    void Update()
    {
        if (InputAndroidEscape()) Pause();
    }

    public void Pause()
    {
        if (m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_running) {
            m_oGameMgr.m_euGameState = EU_GAME_STATE.enum_game_state_pause;
            Time.timeScale = 0f;
            UIMgr.Instance.ActivePauseUI();
        }
    }

    public override void OnBtnClick(BaseButton obj)
    {
        switch (obj.iSign) {
            case BTN_PAUSE:
                Pause();
                break;
            case BTN_SHIFT_VIEW:
                CameraFollow.GetInstance().ShiftCameraFollowType();
                Player.GetInstance().SetRotateAnim();
                if (TutorialUI.Instance != null && TutorialUI.Instance.m_bActiveFingerUI) {
                    TutorialUI.Instance.InactiveFinger();
                    ReSetPauseState();
                }
                break;
            case BTN_SHIELD:
                Player.GetInstance().ManualTool(EuProp.eu_prop_shield);
                if (TutorialUI.Instance != null && TutorialUI.Instance.m_bActiveFingerUI) {
                    TutorialUI.Instance.InactiveFinger();
                    if (SubTutorial.g_bGuidInOneLevel) {
                        SubTutorial.Instance.SetNextStepTask();
                    } else {
                        CGameDataMgr.Instance.m_oTutorialControl.SetNextStepTask();
                    }
                    ReSetPauseState();
                }
                break;
            case BTN_START:
                obj.gameObject.SetActive(false);
                CameraFollow.GetInstance().ClickStart();
                Player.GetInstance().StartTranslateRolerToPipeBeginPoint();
                break;
        }
    }

    // The touch-steering buttons turn while held.
    public override void OnBtnPress(BaseButton obj)
    {
        if (obj.iSign == BTN_LEFT) Player.GetInstance().m_oRotateControl.LeftBegin();
        else if (obj.iSign == BTN_RIGHT) Player.GetInstance().m_oRotateControl.RightBegin();
        else if (obj.iSign == BTN_TAP_SCREEN) Player.GetInstance().TapQTEJump();
    }

    public override void OnBtnLeave(BaseButton obj)
    {
        if (obj.iSign == BTN_LEFT) Player.GetInstance().m_oRotateControl.LeftEnd();
        else if (obj.iSign == BTN_RIGHT) Player.GetInstance().m_oRotateControl.RightEnd();
    }
}
