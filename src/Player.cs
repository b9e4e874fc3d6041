/*
 * Drives the rider in a pipe-sliding run as a Unity component that keeps one static instance.
 * Awake and Start build the rider, carrier and ornament from the selection indices, then Update
 * runs the rider to the slide start until the game state moves to countdown. While running, Update
 * and FixedUpdate pass input, rotation, tools and QTE work to the ControlRotate, ControlSlide and
 * CToolMgr objects. Meanwhile, trigger and collision callbacks switch m_euSlideState, follow the
 * pipe segment below by raycast, and count coins, combos and metres. Losing the carrier, sliding
 * out or failing a QTE leads either to a trip or to GameOver, which ends the state and shows
 * revive or result UI.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Number of below-pipe checks in a row, each with a drop of more than 0.1, that
    /// CheckExistPipeBelow allows before ending the run; with 2, the second such check calls
    /// GameOver.
    /// </summary>
    private const int MAX_CHECK_COUNT = 2;
    /// <summary>
    /// Name of the collider that starts the fly QTE. All three collision callbacks match it, and
    /// QTEFlyBeginFlag looks it up as a sibling.
    /// </summary>
    private const string QTE_FLY_READY_FLAG = "QTEFlyReadyFlag";
    /// <summary>
    /// InitData sets this to the component's own transform, so it is the object that moves, rotates
    /// and casts the pipe rays; CloneRoler parents the rider model under it.
    /// </summary>
    public Transform m_trsfrmRoler = null;
    private RolerAnimation m_oRolerAnim = null;
    private GameControlUI m_oControlUI = null;
    private SplatterMgr m_oScreenSplatter = null;

    public ControlRotate m_oRotateControl;
    public ControlSlide m_oControlSlide;

    
    private CameraFollow m_oCameraFollow = null;

    private bool bNoVehicle = false;

    private GameObject m_objRoler = null;
    public GameObject m_objSplash = null;
    private GameObject m_objCarrier = null;
    private GameObject m_objDecorate = null;
    private GameObject[] m_arrFrog = null;
    public bool m_bStopFollow;

    /// <summary>
    /// Counts CheckExistPipeBelow passes that found the player falling with no pipe below. Any ray
    /// hit, pipe touch or reset puts it back to 0.
    /// </summary>
    private int m_iFailCheckCount = 0;
    public bool ExistCarrier
    {
        get { return this.m_bExistCarrier; }
    }
    /// <summary>
    /// True while the rider still has a carrier. While it is true, SetEndFlag turns a fatal hit
    /// into a trip instead of a game over, and clears it; ActiveCarrier sets it again.
    /// </summary>
    private bool m_bExistCarrier = false;
    private int m_iCoinCount = 0;
    public int CoinCount
    {
        get { return m_iCoinCount; }
        // Each assignment refreshes the coin display, so IncreaseCoin's += 2 triggers one refresh,
        // not two.
        set
        {
            m_iCoinCount = value;
            GameControlUI.Instance.UpdateCoin();
        }
    }
    /// <summary>
    /// Counts one per coin picked up, whether or not the double-coin tool is active; CoinCount
    /// counts two per pickup while it is.
    /// </summary>
    public int m_iCoinCountNoEffectByDoubleCoinTool = 0;
    public int m_iDiamondsCount = 0;
    
    /// <summary>
    /// Name of the last pipe collider the downward ray hit. A new name is what makes
    /// UpdateRolerPosDataInPipeByRay look at the next segment. Awake sets it to empty.
    /// </summary>
    private string strLastPipeName;
    private GameObject m_objSharkSplatter = null;
    private GameObject m_objBottomSplash = null;
    public CToolMgr m_oToolMgr = null;
    private GameMgr m_oGameMgr;
    /// <summary>
    /// Slide state that gates turning input, collision handling and the below-pipe checks.
    /// Triggers, collisions, QTE setup and SetEndFlag change it.
    /// </summary>
    public EuSlideState m_euSlideState;

    bool bTouchBegin = false;
    Vector3 beginPos;

    
 
    /// <summary>
    /// While true, Left and Right clear both turn flags instead of turning. A trip sets it;
    /// DelayChangeState, GameOver and ResetRolerData clear it.
    /// </summary>
    private bool m_bShortForbidRotate = false;

    private CapeAnim m_oCapeAnim;

    /// <summary>
    /// Guard flags so a QTE is prepared only once per flag contact. The matching begin handler sets
    /// its flag back to false so the next QTE of that kind can prepare again.
    /// </summary>
    private bool bQTEFlyReadyComplete = false;
    private bool bQTEJumpReadyComplete = false;

    /// <summary>
    /// Encodes carrier type and level as type * 3 + level - 1; see InitEuCarrier.
    /// </summary>
    private EuCarrier m_euCarrier = EuCarrier.eu_carrier_none;
    private int m_iVehicleLevel = 1;
    private EuRoler m_euRoler;
    private EuOrnament m_euOrnament;
    private int m_iOrnmentLevel = 1;

    private bool bPlayHoverAnim = false;
    private bool bPlayTochAnim = false;

    /// <summary>
    /// Set when the EndLine trigger is reached. From then on UpdateRolerPosDataInPipeByRay returns
    /// at once, so no more pipe segments are tracked.
    /// </summary>
    public bool m_bArriveTerminal = false;

    public int m_iUseAccTimes = 0;
    public int m_iUseMagnetTimes = 0;
    public int m_iUseShieldTimes = 0;

    public bool m_bRevive = false;

    public int m_iReviveTimes = 0;

    public int m_iScores = 0;

    /// <summary>
    /// Longest combo banked by ResetComboData so far in this run.
    /// </summary>
    private int m_iMaxComboCount = 0;
    /// <summary>
    /// A combo still in progress counts when it is longer than the banked best.
    /// </summary>
    public int MaxComboCount
    {
        get
        {
            return m_iCurComboCount > m_iMaxComboCount ? m_iCurComboCount : m_iMaxComboCount;
        }
    }

    public int m_iBlockObstacleCount = 0;

    /// <summary>
    /// Coins picked up since the last combo reset. IncreaseCoin raises it; ResetComboData banks it
    /// into the best and sets it to 0.
    /// </summary>
    public int m_iCurComboCount = 0;

    /// <summary>
    /// Score of the current combo as a whole, not a per-coin amount. It is recalculated from
    /// m_iCurComboCount on every coin and added to m_iScores only when the combo is banked.
    /// </summary>
    private int m_iCurScores = 0;

    /// <summary>
    /// Id of the pipe segment the rider entered last, or -1 before the first. Its length is added
    /// to the slide metres when the next segment is entered, so a segment's length counts only once
    /// it is left.
    /// </summary>
    public int m_iNextPipeId = -1;
    private CGameDataMgr m_oGameData;

    /// <summary>
    /// SpecialAttributeFun sets these from the rider's and ornament's attributes during Awake.
    /// </summary>
    public bool bFreeRevive = false;

    public bool bBonusScores = false;
    public float fBonusScoresFactor = 1f;

    private GameObject m_objParticleSpray = null;

    /// <summary>
    /// Time of the last pipe leave or spray. Entering a layer 8 collider shows a spray only if more
    /// than 0.5 seconds have passed since then.
    /// </summary>
    private float m_fLastLeavePipeTime = 0f;

    public Renderer m_oSharkRender = null;

    private MeshBlink m_oRolerMeshBlink = null;
    private MeshBlink m_oSharkMeshBlink = null;

    /// <summary>
    /// The carrier fall in progress, or null. While it is non-null, ActiveVehicleFall and
    /// VehicleFallInTerminal do nothing; landing on the pipe after a QTE clears it.
    /// </summary>
    private VehicleFall m_oVehicleFall = null;

    /// <summary>
    /// Awake sets this, and OnDestroy clears it only if it still points to this object, so a newer
    /// Player's instance is not wiped.
    /// </summary>
    private static Player m_oInstance;

    // The tool durations before any rider's or accessory's attribute scales them.
    private static readonly float g_fToolTimeSpeedDown = CommonData.TOOL_TIME_SPEEDDOWN;
    private static readonly float g_fToolTimeReverseControl = CommonData.TOOL_TIME_REVERSE_CONTROL;

    private void Awake()
    {
        m_oInstance = this;
        m_oGameData = CGameDataMgr.Instance;
        m_iNextPipeId = -1;
        m_iCoinCount = 0;
        m_iReviveTimes = 0;
        m_iCoinCountNoEffectByDoubleCoinTool = 0;
        m_lCurSlideMeters = 0;
        bFreeRevive = false;
        bBonusScores = false;

        // The order here matters. InitData creates the tool manager and sets m_trsfrmRoler, which
        // CloneRoler parents the rider under. InitSlideData sets m_euRoler, m_euCarrier and
        // m_euOrnament, which CloneCarrier and CloneDecorate read. m_oGameMgr must also be set
        // before CloneCarrier asks it for the slide start.
        InitData();
        InitSlideData();
        m_oGameMgr = GameMgr.Instance;
        PrefabMgr prefabMgr = PrefabMgr.GetInstance();

        CloneRoler(prefabMgr.GetRolerPrefab(SelectUI.m_iSelectRolerIndex));
        CloneCarrier(prefabMgr.GetCarrier(SelectUI.m_iSelectCarrierIndex, m_iVehicleLevel));

        // The ornament transform data gives both the carrier's local start position, kept for
        // ResetCarrierPos, and the ornament's placement on the rider.
        OrnamentTransformData storageOrnamentTransform = new OrnamentTransformData();

        m_vtVehicleInitPos = storageOrnamentTransform.GetVehiclePos();

        CloneDecorate(prefabMgr.GetOrnament(SelectUI.m_iSelectDecorationIndex), storageOrnamentTransform.GetOrnamentPos(), storageOrnamentTransform.GetOrnamentScalar(), storageOrnamentTransform.GetOrnamentEuler());

        strLastPipeName = string.Empty;

        this.m_euSlideState = EuSlideState.eu_normal;

        m_fLastLeavePipeTime = Time.time;

        // In VR mode an invisible trigger cube is made a child of the player, 5 units in front of
        // it, so it moves with the player.
        if (ShiftSceneMgr.g_bVRMode)
        {
            GameObject barrier = GameObject.CreatePrimitive(PrimitiveType.Cube);
            barrier.collider.isTrigger = true;
            barrier.transform.parent = this.transform;
            barrier.transform.position = this.transform.position + Vector3.forward * 5f;
            barrier.renderer.enabled = false;
            barrier.name = "VRTrigger";
        }
    }

    private void OnDestroy()
    {
        if (m_oInstance == this)
        {
            m_oInstance = null;
        }
    }

    private void Start()
    {
        // On the small-phone configuration these effects are never created, so m_objSplash,
        // m_objSharkSplatter, m_oScreenSplatter and m_objParticleSpray stay null, and the methods
        // here that use them check for null first.
        if (CGameDataMgr.g_euPhoneConfig != EuPhoneConfiguration.eu_config_smallphone)
        {
            m_objSplash = m_oGameMgr.CreateSplash();
            m_objSharkSplatter = m_oGameMgr.CreateSharkSplatter();
            m_oScreenSplatter = new SplatterMgr();

            m_objParticleSpray = SprayEffectMgr.Instance.Pop();
            m_objParticleSpray.SetActiveRecursively(false);
        }

        m_oCameraFollow = CameraFollow.GetInstance();
        m_oToolMgr.m_objSpeedLine = m_oCameraFollow.m_objSpeedLine;
        // The rider starts kinematic with no gravity, so the run-in below moves it only by setting
        // its position.
        ResetPhysicProperty(true, false);
        m_oRolerAnim.PlayIdle();
        // In VR mode the run-in is skipped. m_bBeginTranslateRoler stays false, so
        // TranslateRolerBeforeSlide returns at once and does not move the state to countdown.
        if (ShiftSceneMgr.g_bVRMode)
        {
            m_bBeginTranslateRoler = false;
        }
        else
        {
            StartTranslateRolerToPipeBeginPoint();
        }

        // The run-in goes from the current position to the slide start, with the height kept at
        // the current height so the rider runs level.
        m_vtInitPos = m_trsfrmRoler.position;
        m_vtRunEndPos = m_oGameMgr.GetBeginSlidePos();
        m_vtRunEndPos.y = m_trsfrmRoler.position.y;
        m_fRunProgress = 0f;

        // One first step runs at once, before the first Update.
        TranslateRolerBeforeSlide();



        // With g_bGlaxyY set, the glider prop is destroyed and its reference cleared.
        if (CameraFollow.g_bGlaxyY)
        {
            Destroy(m_oToolMgr.m_objGlider);
            m_oToolMgr.m_objGlider = null;
        }
    }

    /// <summary>
    /// Whether TranslateRolerBeforeSlide moves the rider; true by default, false in VR mode.
    /// </summary>
    public bool m_bBeginTranslateRoler = true;

    public void StartTranslateRolerToPipeBeginPoint()
    {
        m_bBeginTranslateRoler = true;
        SetCurPlayAnim(EuAnimationType.anim_run);
        if (m_oCapeAnim != null)
        {
            m_oCapeAnim.PlayAnim(EuCapeAnim.eu_run);
        }
    }

    /// <summary>
    /// 重置Rigidbody
    /// </summary>
    /// <param name="bKinematic">kinematic</param>
    /// <param name="useGravity">useGravity</param>
    public void ResetPhysicProperty(bool bKinematic, bool useGravity)
    {
        rigidbody.isKinematic = bKinematic;
        rigidbody.useGravity = useGravity;
    }

    private Vector3 m_vtRunEndPos;
    private Vector3 m_vtInitPos;
    private float m_fRunProgress = 0f;
    /// <summary>
    /// 开始滑行前的跑动画
    /// </summary>
    private void TranslateRolerBeforeSlide()
    {
        if (!m_bBeginTranslateRoler)
        {
            return;
        }

        // Progress grows by a quarter of the elapsed time, so the run-in lasts about 4 seconds; at
        // 60 frames per second each frame adds about 0.0042.
        m_fRunProgress += Time.deltaTime * 0.25f;

        // At the end the state becomes countdown, which stops Update from calling this again, and
        // the game is readied. The position is still set once more below, at progress 1.
        if (m_fRunProgress >= 1f)
        {
            m_fRunProgress = 1f;
            m_oGameMgr.m_euGameState = EU_GAME_STATE.enum_game_state_countdown;
            SetCurPlayAnim(EuAnimationType.anim_sit);
            if (m_oCapeAnim != null)
            {
                m_oCapeAnim.PlayAnim(EuCapeAnim.eu_sit_from_run);
            }
            ResetData();
            ReadyGame();
        }

        // Linear blend of start and end: at progress 0.5 the rider is halfway between m_vtInitPos
        // and m_vtRunEndPos.
        m_trsfrmRoler.position = m_vtInitPos * (1f - m_fRunProgress) + m_vtRunEndPos * m_fRunProgress;
    }

    private void InitEuCarrier()
    {
        // Selection index 0 means no carrier. Otherwise the code is type * 3 + level - 1, with
        // type = selection - 1; for example, selection 3 at level 2 gives 2 * 3 + 2 - 1 = 5.
        int carrierIndex = SelectUI.m_iSelectCarrierIndex - 1;
        if (carrierIndex < 0)
        {
            carrierIndex = 6;
            m_euCarrier = EuCarrier.eu_carrier_none;
        }
        else
        {
            m_iVehicleLevel = CGameDataMgr.Instance.GetVehicleLevel(carrierIndex);
            m_euCarrier = (EuCarrier)(carrierIndex * 3 + m_iVehicleLevel - 1);
        }
    }

    /// <summary>
    /// 初始化滑行相关数据
    /// </summary>
    private void InitSlideData()
    {
        RolerData storageRolerIngameData = new RolerData();
        m_euRoler = (EuRoler)SelectUI.m_iSelectRolerIndex;
        InitEuCarrier();

        // Same scheme as carriers: selection 0 means no ornament, otherwise (selection - 1) * 3 +
        // level - 1; for example, selection 1 at level 3 gives 0 + 3 - 1 = 2.
        int ornamentIndex = SelectUI.m_iSelectDecorationIndex - 1;
        if (ornamentIndex < 0)
        {
            ornamentIndex = 7;
            m_euOrnament = EuOrnament.eu_ornment_none;
        }
        else
        {
            m_iOrnmentLevel = CGameDataMgr.Instance.GetOrnamentLevel(ornamentIndex);
            m_euOrnament = (EuOrnament)(ornamentIndex * 3 + m_iOrnmentLevel - 1);
        }
        // Speed data depends on rider, carrier and ornament together, and both controllers are
        // built from the same SlideData.
        SlideData slideData = storageRolerIngameData.GetRolerSlideSpeed(m_euRoler, m_euCarrier, m_euOrnament);

        m_oRotateControl = new ControlRotate(this, slideData);
        m_oControlSlide = new ControlSlide(this, slideData);
        // Attribute handlers can multiply the static CommonData tool durations. Those values are
        // shared, so each Awake first sets them back to their first values.
        CommonData.TOOL_TIME_SPEEDDOWN = g_fToolTimeSpeedDown;
        CommonData.TOOL_TIME_REVERSE_CONTROL = g_fToolTimeReverseControl;
        // Rider attributes are applied before ornament attributes, and the multiplying cases
        // compound, so two halvings of the slow-down time leave a quarter.
        storageRolerIngameData.RolerAttributeDeal(m_euRoler, SpecialAttributeFun);
        storageRolerIngameData.OrnamentAttributeDeal(m_euOrnament, SpecialAttributeFun);
    }

    /// <summary>
    /// 特殊属性处理
    /// 有些属性直接类显得臃肿，抛出来处理
    /// </summary>
    /// <param name="euAttribute"></param>
    /// <param name="param"></param>
    private void SpecialAttributeFun(EuAttributeType euAttribute, float param)
    {
        // Worked example: a rider with reduce_all at 0.5 and an ornament with reduce_slow_down at
        // 0.5 leave TOOL_TIME_SPEEDDOWN at 0.25 of its base and TOOL_TIME_REVERSE_CONTROL at 0.5.
        // For eu_scores a later call replaces the factor instead of multiplying it.
        switch (euAttribute)
        {
            case EuAttributeType.eu_free_revive:
                bFreeRevive = true;
                break;
            case EuAttributeType.eu_gems_occurrence:
                break;
            case EuAttributeType.eu_reduce_all_native_effect_to:
                CommonData.TOOL_TIME_SPEEDDOWN *= param;
                CommonData.TOOL_TIME_REVERSE_CONTROL *= param;
                break;
            case EuAttributeType.eu_reduce_slow_down_effect_to:
                CommonData.TOOL_TIME_SPEEDDOWN *= param;
                break;
            case EuAttributeType.eu_scores:
                bBonusScores = true;
                fBonusScoresFactor = param;
                break;
            default:
                break;
        }
    }

    public static Player GetInstance()
    {
        return m_oInstance;
    }

    private void Update()
    {
        // In the idle state only the run-in advances; nothing else below runs.
        if (m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_idle)
        {
            TranslateRolerBeforeSlide();
            return;
        }

        if (m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_running)
        {
            m_oRotateControl.Rotate();
            m_oToolMgr.UpdateToolTime();
            m_oControlSlide.GetCurStandDir();
            m_oControlSlide.UpdateQTE();
            // While running, the carrier copies the rider model's rotation every frame, so it
            // tilts with the rotate control.
            if (m_objCarrier != null)
            {
                this.m_objCarrier.transform.rotation = m_objRoler.transform.rotation;
            }
        }
        else if (m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_pause)
        {
            // While paused, turning still works during the first-time tutorial or a sub-guide
            // level, so the tilt that a tutorial pause asks for can be done.
            if (!m_oGameData.IsFinishTutorial() || SubTutorial.g_bGuidInOneLevel)
            {
                m_oRotateControl.Rotate();
            }
        }
        else if (m_oToolMgr.m_bActiveAutoFly)
        {
            m_oToolMgr.UpdateToolTime();
            // In any other state, an active auto fly keeps its timers and slide movement going,
            // and the remaining fly time is capped at 0.5 seconds; 3.2 becomes 0.5, so the fly
            // ends shortly after leaving the running state.
            m_oToolMgr.fAutoFlyTime = m_oToolMgr.fAutoFlyTime > 0.5f ? 0.5f : m_oToolMgr.fAutoFlyTime;
            m_oControlSlide.FixedUpdate();
        }
    }


    /// <summary>
    /// 将鲨鱼三段状态转变为刚体状态
    /// </summary>
    public void SharkStateToPhysicState()
    {
        // Keeps only the yaw: euler angles (30, 90, 10) become (0, 90, 0), levelling the body
        // through the rigidbody.
        Vector3 v = new Vector3(0f, this.m_trsfrmRoler.eulerAngles.y, 0f);
        this.rigidbody.MoveRotation(Quaternion.Euler(v));
    }

    private void FixedUpdate()
    {
        // Physics sliding runs only while running and before the end line has been crossed, which
        // sets bFallIntoWater.
        if (m_oGameMgr.m_euGameState != EU_GAME_STATE.enum_game_state_running || this.bFallIntoWater)
        {
            return;
        }

        m_oControlSlide.FixedUpdate();
    }

    private void DealTutorial(string triggerName)
    {
        // The step number follows the trigger's prefix; TutorialStep7 gives 7.
        int iStep = ConvertType.ToInt(triggerName.Substring("TutorialStep".Length));

        // The first branch serves the first-time tutorial on level 1 and uses the tutorial
        // control; the second serves level 1 after the tutorial is done and uses SubTutorial.
        // Steps 2, 5, 7 and 9 act only when the expected next task matches, so passing the same
        // trigger again does nothing.
        if (!m_oGameData.IsFinishTutorial() && SelectLevelUI.g_SelectLevelId == 1)
        {
            if (iStep == 2)
            {
                if (m_oGameData.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_to_leftrotate)
                {
                    // The tutorial UI is created on demand before it is used.
                    if (TutorialUI.Instance == null)
                    {
                        UIMgr.Instance.ActiveTutorialUI();
                    }
                    TutorialUI.Instance.ActiveToLeftRotate("Tilt your phone to turn left");
                    GameControlUI.Instance.SetPauseState();
                    m_oGameData.m_oTutorialControl.EnableToNextStepTask();
                }
            }
            else if (iStep == 5)
            {
                if (m_oGameData.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_to_rightrotate)
                {
                    if (TutorialUI.Instance == null)
                    {
                        UIMgr.Instance.ActiveTutorialUI();
                    }
                    TutorialUI.Instance.ActiveToRightRotate("Tilt your phone to turn right");
                    GameControlUI.Instance.SetPauseState();
                    m_oGameData.m_oTutorialControl.EnableToNextStepTask();
                }
            }
            else if (iStep == 8)
            {
                // Step 8 exists only in the first-time tutorial and relies on TutorialShiftView's
                // own flag check.
                TutorialShiftView();
            }
            else if (iStep == 7)
            {
                if (m_oGameData.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_to_leftavoid)
                {
                    if (TutorialUI.Instance == null)
                    {
                        UIMgr.Instance.ActiveTutorialUI();
                    }
                    TutorialUI.Instance.ActiveToLeftRotate("Turn left to avoid obstacles");
                    GameControlUI.Instance.SetPauseState();
                    m_oGameData.m_oTutorialControl.EnableToNextStepTask();
                }
            }
            else if (iStep == 9)
            {
                if (m_oGameData.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_use_shield_tool)
                {
                    if (TutorialUI.Instance == null)
                    {
                        UIMgr.Instance.ActiveTutorialUI();
                    }
                    GameControlUI.Instance.ActiveUseShield();
                    GameControlUI.Instance.SetPauseState();
                    m_oGameData.m_oTutorialControl.EnableToNextStepTask();
                }
            }
        }
        else if (SelectLevelUI.g_SelectLevelId == 1)
        {
            if (iStep == 2)
            {
                // SubTutorial.Instance may be absent, so each step here tests it before reading
                // its next guide.
                if (SubTutorial.Instance != null && SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_to_leftrotate)
                {
                    if (TutorialUI.Instance == null)
                    {
                        UIMgr.Instance.ActiveTutorialUI();
                    }
                    SubTutorial.Instance.EnableSetNextFlag();
                    TutorialUI.Instance.ActiveToLeftRotate("Tilt your phone to turn left");
                    GameControlUI.Instance.SetPauseState();
                }
            }
            else if (iStep == 5)
            {
                if (SubTutorial.Instance != null && SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_to_rightrotate)
                {
                    if (TutorialUI.Instance == null)
                    {
                        UIMgr.Instance.ActiveTutorialUI();
                    }
                    TutorialUI.Instance.ActiveToRightRotate("Tilt your phone to turn right");
                    GameControlUI.Instance.SetPauseState();
                    SubTutorial.Instance.EnableSetNextFlag();
                }
            }
            else if (iStep == 7)
            {
                if (SubTutorial.Instance != null && SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_to_leftavoid)
                {
                    if (TutorialUI.Instance == null)
                    {
                        UIMgr.Instance.ActiveTutorialUI();
                    }
                    TutorialUI.Instance.ActiveToLeftRotate("Turn left to avoid obstacles");
                    GameControlUI.Instance.SetPauseState();
                    SubTutorial.Instance.EnableSetNextFlag();
                }
            }
            else if (iStep == 9)
            {
                if (SubTutorial.Instance != null && SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_use_shield_tool)
                {
                    if (TutorialUI.Instance == null)
                    {
                        UIMgr.Instance.ActiveTutorialUI();
                    }
                    GameControlUI.Instance.ActiveUseShield();
                    GameControlUI.Instance.SetPauseState();
                    SubTutorial.Instance.EnableSetNextFlag();
                }
            }
        }
    }

    #region 触发

    public void ResetRolerData(PipeMgr oPipeMgr)
    {
        // Puts the rider back into the pipe segment ControlSlide last recorded, with a kinematic
        // body, the pipe's facing, the ready animation, normal slide state, cleared tools, normal
        // camera and no combo display. m_fCurPosHeight is reset to the new height, so
        // CheckExistPipeBelow measures falls from there.
        m_oRotateControl.ResetRotate();
        ResetPhysicProperty(true, false);
        m_iFailCheckCount = 0;
        this.m_trsfrmRoler.position = oPipeMgr.GetRolerPosInCurPipe(m_oControlSlide.iCurPosPipeIndex, m_oControlSlide.iCurPosPipeLayer);
        m_fCurPosHeight = m_trsfrmRoler.position.y;
        this.m_trsfrmRoler.forward = oPipeMgr.GetRolerAngleInCurPipe(m_oControlSlide.iCurPosPipeIndex, m_oControlSlide.iCurPosPipeLayer);
        this.m_bStopFollow = false;
        m_oRolerAnim.ResetEulerAngle();
        PlayReadySlideAnim();
        this.m_euSlideState = EuSlideState.eu_normal;
        this.m_bEnterQTESlidePipe = false;
        ResetData();
        m_oCameraFollow.ShiftCameraToNormal();
        GameControlUI.Instance.ResetComboState();
        SprayInk.m_oInstance.DisableScreenInk();
        m_bShortForbidRotate = false;
        ResetIlluminationShark();
    }

    /// <summary>
    /// 跳跃QTE判定
    /// </summary>
    /// <returns></returns>
    public bool TapQTEJump()
    {
        return m_oControlSlide.QTEOperate();
    }

    public void PlayReadySlideAnim()
    {
        SetCurPlayAnim(EuAnimationType.anim_hypsokinesis);
        if (m_oCapeAnim != null)
        {
            m_oCapeAnim.PlayAnim(EuCapeAnim.eu_normal_flutter);
        }

    }

    public void ResetData()
    {
        // Clears tool timers, hides all props, and resets tool and slide data; it runs at the end
        // of the run-in and from ResetRolerData.
        m_oToolMgr.ClearToolTime();
        m_oToolMgr.DisableAllProp();
        m_oToolMgr.ResetData();
        m_oControlSlide.InitData();
    }

    /// <summary>
    /// 获取磁铁位置
    /// </summary>
    /// <returns>磁铁位置</returns>
    public Vector3 GetMagnetPos()
    {
        return m_oToolMgr.m_objMagnet.transform.position;
    }

    public void DelayShowVehicle()
    {
        SetCarrierState(true);
        if (m_objDecorate != null)
        {
            m_objDecorate.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// 初始化游戏UI脚本
    /// </summary>
    /// <param name="controlUI"></param>
    public void InitControlUI(GameControlUI controlUI)
    {
        m_oControlUI = controlUI;
    }

    /// <summary>
    /// 重置操作类型
    /// </summary>
    public void ResetControlType()
    {
        m_oRotateControl.ResetRotate();
    }

    /// <summary>
    /// 减速按钮
    /// </summary>
    public void SpeedDown()
    {
        m_oControlSlide.SpeedDown();
    }

    /// <summary>
    /// 加速按钮
    /// </summary>
    public void SpeedUp()
    {
        m_oControlSlide.SpeedUp();


    }

    public void SetCurPlayAnim(EuAnimationType animType)
    {
        // Invoke finds the follow-up methods by name, so renaming DelaySetCameraToTransitionState
        // or PlayRunIdle breaks these calls without a compile error. After sit, the camera moves
        // to its transition view once the sit animation has played; after hypsokinesis, the
        // run-idle loop starts 0.4 seconds later.
        m_oRolerAnim.SetCurPlayAnim(animType);

        if (animType == EuAnimationType.anim_sit)
        {
            Invoke("DelaySetCameraToTransitionState", m_oRolerAnim.GetSitAnimLength());
        }
        else if (animType == EuAnimationType.anim_hypsokinesis)
        {
            Invoke("PlayRunIdle", 0.4f);
        }
    }

    public bool IsPlaySwimAnim()
    {
        return m_oRolerAnim.IsPlaySwimAnim();
    }

    private void PlayRunIdle()
    {
        m_oRolerAnim.PlayRunIdle();
    }

    public void SetCurPlayAnim(EuAnimationType animType, float speed)
    {
        // The speed is set first, so the animation starts at it.
        m_oRolerAnim.SetAnimSpeed(animType, speed);
        SetCurPlayAnim(animType);
    }

    private void DelaySetCameraToTransitionState()
    {
        m_oCameraFollow.ShiftCameraFollowToTransition();
    }

    public void PlayCheer()
    {
        m_oRolerAnim.PlayCherry();
    }

    public void ActiveShark()
    {
        // Refreshes pipe tracking before hiding the carrier and switching ControlSlide to its
        // shark state. Angle checks are turned on, and the splash, shark splatter and spray
        // effects are shown where they exist.
        UpdateSlidePipeInfo();
        SetCarrierState(false);
        this.m_oControlSlide.bCheckAngle = true;
        m_oControlSlide.ChangeState(new SharkState());
        ActiveSplash(true);
        ActiveSharkSplatter(true);
        ActiveSprayParticle(true);
    }

    public void ActiveAutoFly()
    {
        // Same start as the shark, but into the auto-fly state and with no effects.
        UpdateSlidePipeInfo();
        SetCarrierState(false);
        this.m_oControlSlide.bCheckAngle = true;
        m_oControlSlide.ChangeState(new AutoFlyState());
    }

    public void ActiveSprayParticle(bool bActice)
    {
        if (this.m_objParticleSpray != null)
        {
            this.m_objParticleSpray.SetActiveRecursively(bActice);
        }
    }

    public void SetSprayParticlePos()
    {
        if (m_objParticleSpray != null)
        {
            // Places the effect one unit ahead of the player and one unit above it.
            m_objParticleSpray.transform.position = transform.position + transform.forward + Vector3.up;
        }
    }

    public void SetSmokeParticlePos()
    {
        if (m_objSharkSplatter != null)
        {
            m_objSharkSplatter.transform.position = transform.position + transform.forward + Vector3.up;
        }
    }

    public void ActiveSplash(bool bActive)
    {
        if (this.m_objSplash != null)
        {
            this.m_objSplash.SetActiveRecursively(bActive);
        }
    }

    public void ActiveSharkSplatter(bool bActive)
    {
        if (m_objSharkSplatter != null)
        {
            m_objSharkSplatter.SetActiveRecursively(bActive);
        }
    }

    /// <summary>
    /// 最大速度
    /// </summary>
    /// <returns>最大速度</returns>
    public float GetMaxSpeed()
    {
        return m_oControlSlide.MaxSpeed;
    }

    

    /// <summary>
    /// 重新设置游泳圈位置以及碰撞状态
    /// </summary>
    private void SetSwimRingPos()
    {
        // Runs 0.5 seconds after ReadyGame. It hands the carrier to the rider animation and shows
        // it, subject to SetCarrierState's rules.
        if (m_objCarrier == null)
        {
            return;
        }


        m_oRolerAnim.m_objCarrier = m_objCarrier;

        SetCarrierState(true);
    }

    /// <summary>
    /// 重新设置减速道具瓶子位置
    /// </summary>
    private void SetSpeedDownPos()
    {
        // Reparents the slow-down prop under the rider's animated root, then places it from
        // seven-entry tables indexed by the selected rider, so the index must be 0 to 6. It runs
        // 0.5 seconds after ReadyGame and replaces the placement set in InitData.
        m_oToolMgr.m_objSpeedDown.transform.parent = null;
        m_oToolMgr.m_objSpeedDown.transform.parent = m_oRolerAnim.m_objRoot.transform;
        Vector3[] arrPos = new Vector3[]{
            new Vector3(-0.8160385f, -0.002076586f, -0.1882287f),
            new Vector3(-0.6923456f, -0.1675545f, 0f),
            new Vector3(-0.662929f, 0.05230409f, -0.000840115f),
            new Vector3(-0.9847841f, -0.1418994f, -0.02965682f),
            new Vector3(-0.9954208f, -0.1547379f, 0.01982516f),
            new Vector3(-0.6535309f, -0.0349603f, 0.3527614f),
            new Vector3(0.981464f, -0.1478183f, 0.09651138f)
        };
        Vector3[] arrEuler = new Vector3[]{
            new Vector3(0f, 306.6324f, 93.42353f),
            new Vector3(31f, 90f, 180f),
            new Vector3(53.2819f, 64.36299f, 158.7424f),
            new Vector3(304.9386f, 262.9308f, 175.1201f),
            new Vector3(51.3829f, 83.68388f, 166.08f),
            new Vector3(65.29509f, 162.7969f, 180.0001f),
            new Vector3(90f, 91.91406f, 0f)
        };
        m_oToolMgr.m_objSpeedDown.transform.localPosition = arrPos[SelectUI.m_iSelectRolerIndex];
        m_oToolMgr.m_objSpeedDown.transform.localEulerAngles = arrEuler[SelectUI.m_iSelectRolerIndex];
    }

    private void ReadyGame()
    {
        // Runs when the run-in finishes. From 2 seconds on, CheckPlayState runs every 0.3 seconds,
        // which keeps pipe tracking going during normal sliding even without collisions.
        m_oControlUI.ShowGo();
        InvokeRepeating("CheckPlayState", 2f, 0.3f);

        Invoke("SetSpeedDownPos", 0.5f);
        if (m_objCarrier != null)
        {
            ResetCarrierPos();
            // Carrier parts move to the player layer here; CloneCarrier had put them on layer 0.
            foreach (Transform t in m_objCarrier.GetComponentsInChildren<Transform>())
            {
                t.gameObject.layer = (int)EuGameLayerDefine.GameLayer_Plyaer;
            }
        }

        Invoke("SetSwimRingPos", 0.5f);
    }

    public void ActiveCarrier()
    {
        // Restores a lost carrier: the flag is set again, and m_euCarrier, which DelayTrip set to
        // none, is recomputed from the selection.
        if (m_objCarrier != null)
        {
            m_bExistCarrier = true;
            InitEuCarrier();
        }

        SetCarrierState(true);
        ResetCarrierPos();
    }

    /// <summary>
    /// 获得金钱time
    /// </summary>
    public void IncreaseCoin()
    {
        if (m_oToolMgr.m_bDoubleCoinActive)
        {
            CoinCount += 2;
        }
        else
        {
            CoinCount++;
        }
        m_iCoinCountNoEffectByDoubleCoinTool++;
        
        m_iCurComboCount++;

        // Combo score comes in tiers of 100 per coin up to 10, then 200, 500 and 800 per coin. The
        // tiers join: 10 coins give 1000, 30 give 5000 and 50 give 15000. For example, 35 coins
        // give 5000 + 5 * 500 = 7500, and 51 give 15000 + 800 = 15800.
        if (m_iCurComboCount <= 10)
        {
            m_iCurScores = m_iCurComboCount * 100;
        }
        else if (m_iCurComboCount > 10 && m_iCurComboCount <= 30)
        {
            m_iCurScores =  1000 + (m_iCurComboCount - 10) * 200;
        }
        else if (m_iCurComboCount > 30 && m_iCurComboCount <= 50)
        {
            m_iCurScores = 5000 + (m_iCurComboCount - 30) * 500;
        }
        else
        {
            m_iCurScores = 15000 + (m_iCurComboCount - 50) * 800;
        }

        GameControlUI.Instance.m_oComboMgr.UpdateCount(m_iCurComboCount);
    }

    private void ResetCarrierPos()
    {
        if (this.m_objCarrier == null)
        {
            return;
        }

        // Parents the carrier to the player and sets the local offset kept in Awake from the
        // ornament transform data.
        m_objCarrier.transform.parent = transform;
        this.m_objCarrier.transform.localPosition = m_vtVehicleInitPos;
    }

    public void SetQTEState(EuSlideState euQTE)
    {
        this.m_euSlideState = euQTE;
    }


    



    public void SetEndFlag(bool bFlurry)
    {
        // With a carrier, a fatal hit costs the carrier: trip state, a shield revive and a banked
        // combo, then DelayChangeState after 1 second and DelayTrip 1 second after that. Without a
        // carrier, GameOver runs after 1 second. Invoke delays follow Time.timeScale, which is set
        // to 0.5 below, so a 1-second delay takes about 2 real seconds until something sets it
        // back.
        if (m_bExistCarrier)
        {
            m_bExistCarrier = false;
            SetCarrierState(false);
            m_oControlSlide.TripState = true;
            m_oControlSlide.ChangeState(new TripState());
            m_oToolMgr.ReviveShieldIn3Seconds();
            ResetComboData();
            Invoke("DelayChangeState", 1f);
            GameControlUI.Instance.ResetComboState();
        }
        else
        {
            Invoke("GameOver", 1f);
            if (bFlurry)
            {
                FlurryHowDie(EuDieType.eu_collide_obstacle);
            }
        }

        // Turning is blocked and rotate-animation checks are off for the duration of the trip.
        m_oRolerAnim.m_bCheckRotateAnim = false;
        m_euSlideState = EuSlideState.eu_trip;
        m_bShortForbidRotate = true;

        Time.timeScale = 0.5f;
        m_oRolerAnim.PlayTripAnim();

        if (m_oCapeAnim != null)
        {
            m_oCapeAnim.PlayAnim(EuCapeAnim.eu_trip);
        }
    }

    public void SetCheckRotate()
    {
        m_oRolerAnim.m_bCheckRotateAnim = true;
    }

    public void DelayChangeState()
    {
        // Restores normal time and turning and plays the ready pose, keeping the body kinematic
        // but with gravity; DelayTrip makes it dynamic 1 second later.
        Invoke("DelayTrip", 1f);
        ResetPhysicProperty(true, true);
        Time.timeScale = 1f;
        m_bShortForbidRotate = false;

        SetCurPlayAnim(EuAnimationType.anim_hypsokinesis);
        if (m_oCapeAnim != null)
        {
            m_oCapeAnim.PlayAnim(EuCapeAnim.eu_normal_flutter);
        }
    }

    private void DelayTrip()
    {
        // Rebuilds ControlSlide's speed data without a carrier, since the carrier is gone. It then
        // clears tools, ends the camera shake and returns to normal sliding with another shield
        // revive.
        ResetPhysicProperty(false, true);

        RolerData storageRolerIngameData = new RolerData();
        m_euCarrier = EuCarrier.eu_carrier_none;
        SlideData slideData = storageRolerIngameData.GetRolerSlideSpeed(m_euRoler, m_euCarrier, m_euOrnament);

        m_oControlSlide.ResetRolerData(slideData);
        m_oControlSlide.InitData();
        
        m_oToolMgr.ClearToolTime();
      
        CameraFollow.GetInstance().EndShake();
        m_euSlideState = EuSlideState.eu_normal;
        m_oToolMgr.ReviveShieldIn3Seconds();
        m_oRolerAnim.m_bCheckRotateAnim = true;

    }

    private void ResetComboData()
    {
        // Banks the current combo: a longer length replaces the best, and the combo's score is
        // added to m_iScores. Both current values then go to 0, so a second call right away adds
        // nothing.
        if (m_iCurComboCount>m_iMaxComboCount)
        {
            m_iMaxComboCount = m_iCurComboCount;
        }

        m_iScores += m_iCurScores;
        
        m_iCurComboCount = 0;
        m_iCurScores = 0;

        
    }

    /// <summary>
    /// Set by the QTESlideEnter trigger. Together with its time, it lets CheckExistPipeBelow go
    /// back to normal after more than 5 seconds in a slide QTE with no pipe below.
    /// </summary>
    private bool m_bEnterQTESlidePipe = false;
    private float m_fEnterQTESlidePipeTime = 0f;
    /// <summary>
    /// 碰撞器
    /// </summary>
    /// <param name="other">碰撞器</param>
    private void OnTriggerEnter(Collider other)
    {
        

        // Tutorial triggers are handled before the state check, so they work in any game state.
        if (other.name.StartsWith("TutorialStep"))
        {
            DealTutorial(other.name);
        }

        // Other triggers count only while running. Layer 12 colliders are also accepted in the end
        // state, so the end-pool splash can play after the end line.
        if (m_oGameMgr.m_euGameState != EU_GAME_STATE.enum_game_state_running && !(m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_end && other.gameObject.layer == 12))
        {
            return;
        }
        string name = other.gameObject.name;



        if (name.StartsWith("Point"))
        {
            return;
        }

        // The pubu, QTESlideEnter and QTESlideExit triggers return at once; the other named
        // triggers fall through to the layer checks below.
        if (name.StartsWith("pubu"))
        {
            this.m_oGameMgr.PlayAudio(EuAudioType.eu_fall_water);
            if (m_objSplash != null)
            {
                this.m_objSplash.transform.position = this.m_trsfrmRoler.position;
                this.m_objSplash.SetActiveRecursively(true);
                Invoke("InactiveSplash", 1f);
            }
            return;
        }
        else if (name.Equals("QTESlideEnter"))
        {
            m_bEnterQTESlidePipe = true;
            m_fEnterQTESlidePipeTime = Time.time;
            m_euSlideState = EuSlideState.eu_qte_slide;
            m_oControlSlide.m_euStateWithPipe = EuSlideStateWithPipe.enum_slide_state_touch;
            UpdateSlidePipeInfo();
            return;
        }
        else if (name.Equals("QTESlideExit"))
        {
            m_bEnterQTESlidePipe = false;
            m_euSlideState = EuSlideState.eu_normal;
            return;
        }
        else if (name.Equals("QTEJumpEnterFlag"))
        {
            this.m_oToolMgr.ClearToolTime();
        }
        else if (name.Equals("QTEJumpBeginFlag"))
        {
            this.m_oToolMgr.ClearToolTime();

            // If the ready flag has not prepared the jump, it is prepared from the begin flag's
            // own transform, and with a carrier the carrier fall starts for 1 second. The ready
            // guard is cleared afterwards for the next jump.
            if (!bQTEJumpReadyComplete)
            {
                JumpQTEReady(other.gameObject.transform);
                DelayActiveVehicleFall(1f);
            }

            m_bStopFollow = false;
            this.m_euSlideState = EuSlideState.eu_qte_nophysic;
            GameMgr.Instance.LightForestScene();
            m_oControlSlide.QTEBegin();

            this.bQTEJumpReadyComplete = false;
        }
        else if (name.Equals("EndLine"))
        {
            // bFallIntoWater stops FixedUpdate's sliding, and ToEndLine sets the end state, so a
            // later GameOver call returns at once; m_bArriveTerminal stops pipe tracking.
            m_oControlSlide.bToEndLine = true;
            bFallIntoWater = true;
            ToEndLine();
            VehicleFallInTerminal();
            this.m_bArriveTerminal = true;
            m_oRolerAnim.SetCurPlayAnim(EuAnimationType.anim_fly);
            Invoke("PlayFlyLoseWeightAnim", 0.1f);
        }
        // A layer 8 collider sets m_bInWater and shows the bottom splash unless the shark is
        // active; in the shark case the method stops after the sound.
        if (other.gameObject.layer == 8)
        {
            this.m_bInWater = true;
            if (!this.m_oToolMgr.m_bSharkActive && this.m_objBottomSplash != null)
            {
                this.m_objBottomSplash.SetActiveRecursively(true);
            }
            m_oGameMgr.PlayAudio(EuAudioType.eu_enter_water);

            if (m_oToolMgr.m_bSharkActive)
            {
                return;
            }

            // The spray shows only if more than 0.5 seconds have passed since the last pipe leave
            // or spray. Its emission rate is random from 5 to 9, because Random.Range with ints
            // excludes the top.
            if (Time.time - m_fLastLeavePipeTime > 0.5f)
            {
                if (m_objParticleSpray != null)
                {
                    m_objParticleSpray.SetActiveRecursively(true);
                    m_objParticleSpray.transform.position = this.m_trsfrmRoler.position - 2f * Vector3.up;
                    m_objParticleSpray.transform.particleSystem.emissionRate = (float)(Random.Range(5, 10));
                }

                Invoke("InactiveParticleSpray", 0.5f);
                m_fLastLeavePipeTime = Time.time;
            }
            
            if (this.m_objSplash != null)
            {
                this.m_objSplash.transform.position = this.m_trsfrmRoler.position;
                this.m_objSplash.SetActiveRecursively(true);
            }
            Invoke("InactiveSplash", 1f);
        }
        else if (name.Equals("QTEFailTrigger"))
        {
            // Reached only when the collider is not on layer 8.
            FlurryHowDie(EuDieType.eu_qte_fail);
            GameOver();

        }
        else if (name.Equals("Ground"))
        {
            // Ground ends the run and gives the current QTE its physics again.
            Debug.Log("gameover");
            GameOver();
            if (this.m_oControlSlide != null)
            {
                m_oControlSlide.m_oQTE.ActivePhysicProperty();
            }
        }

        // On layer 12 the end-pool splash plays; the camera drops in after 0.3 seconds and the end
        // UI appears 1.5 seconds later.
        if (other.gameObject.layer == 12)
        {
            if (m_objSplash != null)
            {
                m_objSplash.transform.position = m_trsfrmRoler.position;
                m_objSplash.transform.particleSystem.emissionRate = 50f;
                m_objSplash.SetActiveRecursively(true);
            }

            GameMgr.Instance.PlayAudio(EuAudioType.eu_fall_water);
            Debug.Log("[game] splash in the end pool");
            Invoke("InactiveRolerCamera", 0.3f);
            Invoke("DelayShowEndUI", 1.5f);
        }
    }

    public void QTEFlyBeginFlag(Collider other)
    {
        // Receives the begin collider from outside the class. If no ready-flag contact has
        // prepared the QTE, the QTEFlyReadyFlag sibling under the same parent is used. The carrier
        // fall lasts 2 seconds here, against 1 for jumps.
        this.m_oToolMgr.ClearToolTime();

        if (!bQTEFlyReadyComplete)
        {
            Transform trReady = other.transform.parent.FindChild(QTE_FLY_READY_FLAG);
            FlyQTEReady(trReady);
        }

        m_bStopFollow = false;
        m_oControlSlide.QTEBegin();

        bQTEFlyReadyComplete = false;
        DelayActiveVehicleFall(2f);
    }

    private void InactiveRolerCamera()
    {
        CameraFollow.GetInstance().FallInWaterPool();
    }

    public void DelayShowEndUI()
    {
        // On a VR level in VR mode, only a call made while VR move-follow is on shows the VR
        // result UI and clears the flag; a later call returns without any UI.
        if (GameMgr.g_euLevelType == EuLevelType.eu_vr_level && ShiftSceneMgr.g_bVRMode)
        {
            if (CameraFollow.GetInstance().m_bVRMoveFollow)
            {
                CameraFollow.GetInstance().m_bVRMoveFollow = false;
                UIMgr.Instance.ActiveVRModeResultUI();
            }
            else
            {
                return;
            }
        }

        // One end screen per level type; other types show none.
        if (GameMgr.g_euLevelType == EuLevelType.eu_normal_level)
        {
            UIMgr.Instance.ActiveEndUI();
        }
        else if (GameMgr.g_euLevelType == EuLevelType.eu_special_level_coin
            || GameMgr.g_euLevelType == EuLevelType.eu_special_level_gems)
        {
            SpecialLevelUI.m_bShowPauseBtn = false;
            UIMgr.Instance.ActivesSpecialLevelUI();
        }
        else if (GameMgr.g_euLevelType == EuLevelType.eu_endless_level)
        {
            EndlessModeUI.m_bShowPauseBtn = false;
            UIMgr.Instance.ActiveEndlessModeEndUI();
        }

        // GameOver returns at once if the state is already end, as it is after the end line.
        GameOver();
    }

    private void ActiveVehicleFall(float durationTime)
    {
        // Needs a carrier and no fall in progress. The fall path comes from the current QTE and
        // ends at its new position, facing the stand direction.
        if (m_objCarrier == null)
        {
            return;
        }

        if (m_oVehicleFall != null)
        {
            return;
        }

        m_oVehicleFall = new VehicleFall(m_objCarrier.transform, m_oControlSlide.m_oQTE.GetNewPos(), m_oControlSlide.StandForward);
        m_oVehicleFall.SetVehicleFallData(m_oControlSlide.m_oQTE.GetVehicleFallCurve(this.m_objCarrier.transform.position), durationTime);

        StartCoroutine(VehicleFallCoroutine());
    }

    private void VehicleFallInTerminal()
    {
        if (m_objCarrier == null)
        {
            return;
        }

        if (m_oVehicleFall != null)
        {
            return;
        }

        // Skipped during auto fly.
        if (m_oToolMgr.m_bActiveAutoFly)
        {
            return;
        }

        m_oVehicleFall = new VehicleFall(m_objCarrier.transform, Vector3.zero, Vector3.zero);

        Vector3 beginPos = m_objCarrier.transform.position;
        Vector3 endPos = m_objCarrier.transform.position + m_trsfrmRoler.forward * 160f + Vector3.up * (-40f);
        Vector3 middlePos = (beginPos + endPos) * 0.5f;
        Bezier bezier = new Bezier(beginPos, middlePos, endPos);

        m_oVehicleFall.SetVehicleFallData(bezier, 2f);
        StartCoroutine(VehicleFallCoroutine());
    }

    private void DelayActiveVehicleFall(float durationTime)
    {
        if (m_bExistCarrier)
        {
            ActiveVehicleFall(durationTime);
        }
    }

    private IEnumerator VehicleFallCoroutine()
    {
        while (true)
        {
            // Steps the fall once per frame until UpdateVehiclePos reports it done, then applies
            // the final position. It stops early if m_oVehicleFall is cleared, as landing on the
            // pipe does.
            if (m_oVehicleFall == null)
            {
                yield break;
            }
            if (m_oVehicleFall.UpdateVehiclePos())
            {
                m_oVehicleFall.SetVehicleNewPos();
                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }


    public void InactiveParticleSpray()
    {
        if (m_objParticleSpray != null)
        {
            m_objParticleSpray.SetActiveRecursively(false);
        }
    }

    public void ActiveScreenSpray()
    {
        if (m_oScreenSplatter != null)
        {
            // The splatter is placed at the rider's screen position.
            m_oScreenSplatter.ShowSplatter(Camera.mainCamera.WorldToScreenPoint(m_trsfrmRoler.position));
        }
    }

    public void DisableScreenSpray()
    {
        if (m_oScreenSplatter != null)
        {
            m_oScreenSplatter.DisableSplatter();
        }
    }

    public bool IsDefendBucket()
    {
        // True only while a carrier is still present and it is one of the three fish types.
        return m_bExistCarrier && (m_euCarrier ==  EuCarrier.eu_fish_1 || m_euCarrier ==  EuCarrier.eu_fish_2
            || m_euCarrier ==  EuCarrier.eu_fish_3);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            this.m_bInWater = false;
            if (this.m_objBottomSplash != null)
            {
                this.m_objBottomSplash.SetActiveRecursively(false);
            }

        }
        else if (other.name.Equals("QTESlideExit"))
        {
            m_bEnterQTESlidePipe = false;
            m_euSlideState = EuSlideState.eu_normal;
        }

    }

    #endregion

    /// <summary>
    /// 处理工具
    /// </summary>
    /// <param name="tool">工具信息</param>
    public void ManualTool(EuProp tool)
    {
        // Tools are allowed while running. In another state they are allowed only when the next
        // first-time-tutorial or sub-guide task is using the shield, since the shield step pauses
        // the game before asking for it. Each accepted use is counted.
        if (GameMgr.Instance.m_euGameState != EU_GAME_STATE.enum_game_state_running && !
            (!m_oGameData.IsFinishTutorial() && m_oGameData.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_use_shield_tool
            || SubTutorial.g_bGuidInOneLevel && SubTutorial.Instance != null && SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_use_shield_tool))
        {
            return;
        }
        CGameDataMgr.Instance.UseTools++;
        m_oToolMgr.DealTool(tool);


    }

    private void FlyQTEReady(Transform trsFlyReady)
    {
        // Ignored while tripping or when this QTE is already prepared. The flag must have target
        // and QTETargetPoint siblings under its parent.
        if (m_euSlideState == EuSlideState.eu_trip)
        {
            return;
        }

        if (this.bQTEFlyReadyComplete)
        {
            return;
        }

        this.bQTEFlyReadyComplete = true;

        CameraFollow.GetInstance().ShiftCameraQTEFollow();

        // The slide state passes through qte_slide and ends as qte_ready, which makes
        // OnCollisionEnter ignore other contacts until the QTE moves on.
        m_euSlideState = EuSlideState.eu_qte_slide;
        m_oControlSlide.m_euStateWithPipe = EuSlideStateWithPipe.enum_slide_state_touch;
        m_oControlSlide.m_oQTE = new CFlyQTE();
        this.m_bStopFollow = true;
        Transform targetTrans = trsFlyReady.parent.FindChild("target");
        Transform targetPointTrans = trsFlyReady.parent.FindChild("QTETargetPoint");

        m_oControlSlide.QTEReadyData(-trsFlyReady.forward, trsFlyReady.up, targetTrans.position,
            targetPointTrans.position);
        m_oToolMgr.ClearToolTime();
        m_oRotateControl.ClearData();

        this.m_euSlideState = EuSlideState.eu_qte_ready;
        this.m_oControlSlide.QTEReady(trsFlyReady.parent);

        this.m_oRolerAnim.SetCurPlayAnim(EuAnimationType.anim_fly);

        // The fly animation switches to its second stage after 1 second.
        Invoke("PlayFlyLoseWeightAnim", 1f);

        m_oControlSlide.ChangeState(new QTEState());
        UpdateSlidePipeInfo();
    }

    private void PlayFlyLoseWeightAnim()
    {
        this.m_oRolerAnim.SetCurPlayAnim(EuAnimationType.anim_fly_2);
    }

    private void DelyPlaySwim()
    {
        this.m_oRolerAnim.SetCurPlayAnim(EuAnimationType.anim_swim);
    }

    private void JumpQTEReady(Transform trsReadyFlag)
    {
        // Same guards as FlyQTEReady; the jump QTE needs no sibling lookups and uses the jump
        // camera.
        if (m_euSlideState == EuSlideState.eu_trip)
        {
            return;
        }

        if (this.bQTEJumpReadyComplete)
        {
            return;
        }

        this.bQTEJumpReadyComplete = true;

        m_oControlSlide.m_oQTE = new NewJumpQTE();
        m_oToolMgr.ClearToolTime();
        m_oRotateControl.ClearData();

        m_euSlideState = EuSlideState.eu_qte_ready;

        m_oControlSlide.ChangeState(new QTEState());
        m_oControlSlide.QTEReady(trsReadyFlag.parent);
        CameraFollow.GetInstance().ShiftCameraQTEJumpFollow();
    }

    private void OnCollisionEnter(Collision other)
    {
        string name = other.gameObject.name;
        // The fly ready flag is handled before the qte_ready check, so repeated contacts reach
        // FlyQTEReady's own guard.
        if (name.Equals(QTE_FLY_READY_FLAG))
        {
            FlyQTEReady(other.transform);
            return;
        }

        if (m_euSlideState == EuSlideState.eu_qte_ready)
        {
            return;
        }

        if (name.StartsWith("IceFloes") || name.StartsWith("pumice"))
        {
            m_euSlideState = EuSlideState.eu_qte_slide;
            m_oControlSlide.m_euStateWithPipe = EuSlideStateWithPipe.enum_slide_state_touch;
        }
        else if (other.gameObject.layer == 15)
        {
            // Clearing m_bExistCarrier first makes SetEndFlag take its game-over branch, so this
            // contact is fatal even with a carrier.
            m_bExistCarrier = false;
            FlurryHowDie(EuDieType.eu_sliding_out_pipe);
            SetEndFlag(false);
        }
        else if (name.StartsWith("sandong"))
        {
            m_bExistCarrier = false;
            FlurryHowDie(EuDieType.eu_sliding_out_pipe);
            SetEndFlag(false);
        }
        else if (other.gameObject.layer == 9)
        {
            // Layer 9 contact records the height that CheckExistPipeBelow measures from. Landing
            // while exiting or sliding in a QTE returns to normal sliding, restores the carrier,
            // camera and lighting, and ends any carrier fall in progress.
            m_fCurPosHeight = this.m_trsfrmRoler.position.y;
            if (m_euSlideState == EuSlideState.eu_qte_exit || m_euSlideState == EuSlideState.eu_qte_slide)
            {
                Debug.Log("[game] landed on the pipe");
                ActiveScreenSpray();
                m_oControlSlide.ChangeState(new NormalState());
                m_euSlideState = EuSlideState.eu_normal;
                m_oRolerAnim.ResetEulerAngle();
                SetCarrierState(true);

                GameMgr.Instance.ChangeLightForestScene(m_oControlSlide.iCurPosPipeIndex);

                m_oRotateControl.ClearData();

                CameraFollow.GetInstance().ShiftCameraFollowToNormal();

                if (m_oVehicleFall != null)
                {
                    m_oVehicleFall.ResetVehicleToOldState();
                    ResetCarrierPos();
                    m_oVehicleFall = null;
                }
            }

            m_oControlSlide.m_euStateWithPipe = EuSlideStateWithPipe.enum_slide_state_touch;
            CheckPlayState();
        }
    }

    private void OnCollisionStay(Collision other)
    {
        string name = other.gameObject.name;
        if (name.Equals(QTE_FLY_READY_FLAG))
        {
            FlyQTEReady(other.transform);
            return;
        }

        // Staying on layer 9 keeps the recorded height current and the pipe state at touch.
        if (other.gameObject.layer == 9)
        {
            m_fCurPosHeight = this.m_trsfrmRoler.position.y;
            m_oControlSlide.m_euStateWithPipe = EuSlideStateWithPipe.enum_slide_state_touch;
        }
    }

    private void OnCollisionExit(Collision other)
    {
        string name = other.gameObject.name;
        if (name.Equals(QTE_FLY_READY_FLAG))
        {
            FlyQTEReady(other.transform);
            return;
        }

        if (name.Equals(QTE_FLY_READY_FLAG) ||
        name.Equals("QTEJumpReadyFlag"))
        {
            return;
        }

        // Leaving a layer 9 surface marks hovering and stamps the leave time used by the spray
        // check. Every exit then refreshes pipe tracking if the rider is sliding normally.
        if (other.gameObject.layer == 9)
        {
            m_oControlSlide.m_euStateWithPipe = EuSlideStateWithPipe.enum_slide_state_hover;
            m_fLastLeavePipeTime = Time.time;
        }

        CheckPlayState();
    }

    private void CloneDecorate(GameObject prefab, Vector3 pos, float scale, Vector3 eulerAngle)
    {
        // A null ornament prefab leaves m_objDecorate and m_oCapeAnim null, and the cape calls in
        // this class check for null.
        if (prefab == null)
        {
            return;
        }

        m_objDecorate = prefab;
        m_oRolerAnim.AddOrnamentToRoler(prefab, pos, scale, eulerAngle);

        // The alpaca with any of the three feet ornaments also gets front frog pieces, kept for
        // HideRoler.
        if (m_euRoler == EuRoler.eu_roler_alpaca)
        {
            if (m_euOrnament == EuOrnament.eu_feets_1 || m_euOrnament == EuOrnament.eu_feets_2 || m_euOrnament == EuOrnament.eu_feets_3)
            {
                m_arrFrog = m_oRolerAnim.SetFrontFrog(PrefabMgr.GetInstance().CloneFrontFrog(), scale);
            }
        }

        m_oCapeAnim = m_objDecorate.GetComponent<CapeAnim>();
    }

    public void CloneCarrier(GameObject prefab)
    {
        // The field is set even when the prefab is null, so a null prefab clears both the carrier
        // and the exists flag.
        m_objCarrier = prefab;

        if (prefab == null)
        {
            m_bExistCarrier = false;
            return;
        }
        else
        {
            m_bExistCarrier = true;
            float scalarFac = 1f;

            // Pan carriers are scaled by rider: 1.2 for eu_roler_oldman, 1.6 for eu_roler_alpaca,
            // 1.4 for eu_roler_refrigerator, and 1 otherwise.
            if (m_euCarrier == EuCarrier.eu_pan_1 || m_euCarrier == EuCarrier.eu_pan_2 || m_euCarrier == EuCarrier.eu_pan_3)
            {
                if (m_euRoler == EuRoler.eu_roler_oldman)
                {
                    scalarFac = 1.2f;
                }
                else if (m_euRoler == EuRoler.eu_roler_alpaca)
                {
                    scalarFac = 1.6f;
                }
                else if (m_euRoler == EuRoler.eu_roler_refrigerator)
                {
                    scalarFac = 1.4f;
                }
            }

            m_objCarrier.transform.localScale = new Vector3(scalarFac, scalarFac, scalarFac);

            // Starts at the slide start with the player's rotation; ReadyGame later reparents it
            // and moves it to the player layer.
            m_objCarrier.transform.position = m_oGameMgr.GetBeginSlidePos();

            m_objCarrier.transform.eulerAngles = transform.eulerAngles;

            foreach (Transform t in m_objCarrier.GetComponentsInChildren<Transform>())
            {
                t.gameObject.layer = 0;
            }
        }
    }

    public void CloneRoler(GameObject prefab)
    {
        // Instantiates the rider under the player with zero local offset and rotation. Both blink
        // helpers drive _SelfIllumination, and the shark one uses the public m_oSharkRender.
        this.m_objRoler = Instantiate(prefab) as GameObject;
        this.m_objRoler.transform.parent = this.m_trsfrmRoler;
        this.m_objRoler.transform.localPosition = Vector3.zero;
        this.m_objRoler.transform.localEulerAngles = Vector3.zero;
        this.m_oRolerAnim = this.m_objRoler.GetComponent<RolerAnimation>();
        this.m_oRolerAnim.SetUsingRotateAnim();
        m_oRolerMeshBlink = new MeshBlink(m_oRolerAnim.m_oRenderRoler, "_SelfIllumination", 0.5f, 2f);
        m_oSharkMeshBlink = new MeshBlink(m_oSharkRender, "_SelfIllumination", 0.5f, 2f);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>   
    private void InitData()
    {
        this.m_oToolMgr = new CToolMgr(this);

        // Finds the tool props among all children by exact name and hides them;
        // GetComponentsInChildren includes the player's own transform. On small phones the bottom
        // splash is destroyed, so m_objBottomSplash stays null.
        Transform[] arrTrs = transform.GetComponentsInChildren<Transform>();
        for (int i = 0, length = arrTrs.Length; i < length; i++)
        {
            if (arrTrs[i].name.Equals("SpeedDown"))
            {
                m_oToolMgr.m_objSpeedDown = arrTrs[i].gameObject;
                m_oToolMgr.m_objSpeedDown.SetActiveRecursively(false);

                // The slow-down prop gets its first placement here; SetSpeedDownPos later replaces
                // it.
                SetSpeedDownToolData();
            }
            else if (arrTrs[i].name.Equals("Magnet"))
            {
                m_oToolMgr.m_objMagnet = arrTrs[i].gameObject;
                m_oToolMgr.m_objMagnet.SetActiveRecursively(false);
            }
            else if (arrTrs[i].name.Equals("Reverse"))
            {
                m_oToolMgr.m_objReverse = arrTrs[i].gameObject;
                m_oToolMgr.m_objReverse.SetActiveRecursively(false);
            }
            else if (arrTrs[i].name.Equals("Shark"))
            {
                m_oToolMgr.m_objShark = arrTrs[i].gameObject;
                m_oToolMgr.m_objShark.SetActiveRecursively(false);
            }
            else if (arrTrs[i].name.Equals("BottomSplash"))
            {
                if (CGameDataMgr.g_euPhoneConfig != EuPhoneConfiguration.eu_config_smallphone)
                {
                    m_objBottomSplash = arrTrs[i].gameObject;
                    m_objBottomSplash.SetActiveRecursively(false);
                }
                else
                {
                    Destroy(arrTrs[i].gameObject);
                }
            }
            else if (arrTrs[i].name.Equals("Shield"))
            {
                m_oToolMgr.m_objShield = arrTrs[i].gameObject;
                m_oToolMgr.m_objShield.SetActiveRecursively(false);
            }
            else if (arrTrs[i].name.Equals("_hang_glider"))
            {
                m_oToolMgr.m_objGlider = arrTrs[i].gameObject;
                m_oToolMgr.m_objGlider.SetActiveRecursively(false);
            }
        }

        // m_trsfrmRoler becomes the player's own transform, replacing any assigned value, and
        // CloneRoler relies on it being set.
        m_trsfrmRoler = transform;
    }

    /// <summary>
    /// 重新设置减速瓶子年的Transform信息
    /// </summary>
    private void SetSpeedDownToolData()
    {
        // Seven-entry tables indexed by the selected rider, as in SetSpeedDownPos, so the index
        // must be 0 to 6.
        Vector3[] arrLocalPos = new Vector3[] {
            new Vector3(0f, 0.42f, -0.62f),
            new Vector3(0f, 0.41f, -0.54f),
            new Vector3(0f, 0.42f, -0.62f),
            new Vector3(0f, 0.62f, -0.78f),
            new Vector3(0f, 0.268f, -0.73f),
            new Vector3(-0.1f, 0.85f, -0.84f),
            new Vector3(-0.1f, 0.85f, -0.84f)
        };
        Vector3[] arrLocalEulerAngle = new Vector3[]{
            new Vector3(70f, 0f, 180f),
            new Vector3(70f, 0f, 180f),
            new Vector3(70f, 0f, 180f),
            new Vector3(77.3f, 0f, 180f),
            new Vector3(70f, 0f, 180f),
            new Vector3(90f, 180f, 0f),
            new Vector3(90f, 180f, 0f)
        };

        Transform trsToolSpeedDown = m_oToolMgr.m_objSpeedDown.transform;
        trsToolSpeedDown.localPosition = arrLocalPos[SelectUI.m_iSelectRolerIndex];
        trsToolSpeedDown.localEulerAngles = arrLocalEulerAngle[SelectUI.m_iSelectRolerIndex];
    }

    public void EndLeft()
    {
        // Releasing a turn plays the turn-back animation only when both the shark and auto-fly
        // timers are below 0, then clears the left flag and sets the rotate state to idle. In
        // other slide states, or while turning is blocked, nothing changes.
        if (m_euSlideState == EuSlideState.eu_normal || m_euSlideState == EuSlideState.eu_qte_slide)
        {
            if (!m_bShortForbidRotate)
            {
                if (this.m_oToolMgr.fSharkTime < 0.0f && this.m_oToolMgr.fAutoFlyTime < 0.0f)
                {
                    m_oRolerAnim.PlayRotateBackAnim(true, bNoVehicle);
                }
                m_oControlSlide.Left = false;
                m_oControlSlide.m_euRotateState = EuRotateState.enum_to_idle;

            }
        }
    }

    public void Left(float buff)
    {
        // A turn is accepted only in normal or slide-QTE state and while turning is not blocked;
        // otherwise both turn flags are cleared, so no stale turn stays active. The opposite flag
        // is cleared before this one is set.
        if (m_euSlideState == EuSlideState.eu_normal || m_euSlideState == EuSlideState.eu_qte_slide)
        {
            if (!m_bShortForbidRotate)
            {
                SetRotateFactor(buff);
                m_oControlSlide.Right = false;
                m_oControlSlide.Left = true;

                if (this.m_oToolMgr.fSharkTime < 0.0f && this.m_oToolMgr.fAutoFlyTime < 0.0f && !this.m_oControlSlide.TripState)
                {
                    m_oRolerAnim.PlayRotateAnim(true, bNoVehicle);
                }

                m_oControlSlide.m_euRotateState = EuRotateState.enum_to_left;
            }
            else
            {
                m_oControlSlide.Right = false;
                m_oControlSlide.Left = false;
            }

        }
        else
        {
            m_oControlSlide.Right = false;
            m_oControlSlide.Left = false;
        }
    }

    public void EndRight()
    {
        if (m_euSlideState == EuSlideState.eu_normal || m_euSlideState == EuSlideState.eu_qte_slide)
        {
            if (!m_bShortForbidRotate)
            {
                if (this.m_oToolMgr.fSharkTime < 0.0f && this.m_oToolMgr.fAutoFlyTime < 0.0f)
                {
                    m_oRolerAnim.PlayRotateBackAnim(false, bNoVehicle);
                }
                m_oControlSlide.Right = false;
                m_oControlSlide.m_euRotateState = EuRotateState.enum_to_idle;

            }
        }
    }

    public void Right(float buff)
    {
        // Mirror of Left for the right side.
        if (m_euSlideState == EuSlideState.eu_normal || m_euSlideState == EuSlideState.eu_qte_slide)
        {
            if (!m_bShortForbidRotate)
            {
                SetRotateFactor(buff);
                m_oControlSlide.Left = false;
                m_oControlSlide.Right = true;

                if (this.m_oToolMgr.fSharkTime < 0.0f && this.m_oToolMgr.fAutoFlyTime < 0.0f && !this.m_oControlSlide.TripState)
                {
                    m_oRolerAnim.PlayRotateAnim(false, bNoVehicle);
                }

                m_oControlSlide.m_euRotateState = EuRotateState.enum_to_right;
            }
            else
            {
                m_oControlSlide.Right = false;
                m_oControlSlide.Left = false;
            }
        }
        else
        {
            m_oControlSlide.Right = false;
            m_oControlSlide.Left = false;
        }
    }

    /// <summary>
    /// 设置操作时候的速度
    /// </summary>
    /// <param name="buff">速度</param>
    private void SetRotateFactor(float buff)
    {
        // Only the size of the input counts, since the direction comes from Left or Right, so -0.6
        // and 0.6 give the same buff.
        buff = Mathf.Abs(buff);
        m_oControlSlide.RotateBuff = buff;

    }

    /// <summary>
    /// 设置操作的速度
    /// </summary>
    private void SetRotateFactor()
    {
        m_oControlSlide.RotateBuff = 0f;
    }

    /// <summary>
    /// 检查目前是否处于滑行状态中
    /// </summary>
    private void CheckPlayState()
    {
        // Runs every 0.3 seconds after ReadyGame and after pipe collisions, and tracks pipes only
        // during normal sliding.
        if (m_euSlideState == EuSlideState.eu_normal)
        {
            UpdateSlidePipeInfo();
        }
    }

    /// <summary>
    /// 将人物下一个管道信息更新
    /// </summary>
    public void UpdateRolerNextPipeData(Vector3 dir)
    {
        // Casts 10 units from a point one unit above the rider and 2 units further along dir, to
        // look ahead at the next segment.
        Vector3 globalPos = GetRayBeginPos() + dir.normalized * 2f;

        UpdateRolerPosDataInPipeByRay(globalPos, 10);
    }

    /// <summary>
    /// 根据射线信息更新人物数据位置信息
    /// </summary>
    /// <param name="rayBeginPos">射线起始位置</param>
    /// <param name="rayLen">射线长度</param>
    public void UpdateRolerPosDataInPipeByRay(Vector3 rayBeginPos, int rayLen)
    {
        if (m_bArriveTerminal)
        {
            return;
        }


        RaycastHit gInfo;
        // Casts down along the player's up axis against pipe bodies. A hit resets the fail count
        // and records both the surface height and the current height.
        if (Physics.Raycast(rayBeginPos, -base.transform.up * 2f, out gInfo, rayLen, CommonData.layerMaskPipeBody))
        {
            this.m_iFailCheckCount = 0;
            if (gInfo.transform != null)
            {


                m_fCurPosHeight = gInfo.point.y;
                m_fLastHeight = m_trsfrmRoler.position.y;


                // Door colliders update the heights but are not pipe segments.
                if (gInfo.transform.name.StartsWith("door"))
                {
                    return;
                }

                if (!strLastPipeName.Equals(gInfo.transform.name))
                {
                    // Segment names are parsed as index_id_layer, from the hit object or, when it
                    // has a grandparent, from its parent; 3_12_5 gives index 3, id 12 and layer 5.
                    // Only the next layer (current + 1) is accepted. Any other layer changes
                    // nothing and leaves strLastPipeName as it was, so the same hit is checked
                    // again.
                    Transform trs = gInfo.transform;
                    if (trs.parent != null && trs.parent.parent != null)
                    {
                        trs = trs.parent;
                    }
                    string[] strArr = trs.name.Split('_');
                    int iLayer = int.Parse(strArr[2]);

                    if (iLayer != m_oControlSlide.iCurPosPipeLayer + 1)
                    {
                        return;
                    }

                    m_oControlSlide.iCurPosPipeLayer = iLayer;
                    int iIndex = int.Parse(strArr[0]);
                    m_oControlSlide.iCurPosPipeIndex = iIndex;
                    int iId = int.Parse(strArr[1]);
                    m_oControlSlide.iCurPosPipeId = iId;

                    // The finished segment's length from CommonData.arrLength is added to both the
                    // saved total and this run's metres; leaving segment id 4 adds arrLength[4].
                    if (m_iNextPipeId != -1)
                    {
                        this.m_oGameData.SlideMeters += CommonData.arrLength[m_iNextPipeId];
                        m_lCurSlideMeters += CommonData.arrLength[m_iNextPipeId];
                    }

                    m_iNextPipeId = iId;
                    
                    this.m_oGameMgr.CreateAndRecover(iIndex, iId, iLayer);

                    strLastPipeName = gInfo.transform.name;
                }
            }
        }
        else
        {
            // On a miss, a check 0.1 seconds later looks at whether the player has fallen out of
            // the pipe.
            Invoke("CheckExistPipeBelow", 0.1f);
        }
    }
    /// <summary>
    /// 引导镜头切换
    /// </summary>
    private void TutorialShiftView()
    {
        if (m_oGameData.IsNoFinishShiftViewFlag())
        {
            if (TutorialUI.Instance == null)
            {
                UIMgr.Instance.ActiveTutorialUI();
            }
            GameControlUI gameControlUI = GameControlUI.Instance;

            // The finger points 20 units to the left of the shift-view button.
            Vector3 pos = gameControlUI.m_trsShiftViewBtn.localPosition;
            pos.x -= 20;

            TutorialUI.Instance.ActiveFinger(pos, gameControlUI.m_trsShiftViewBtn, "Tap button to change camera");
            gameControlUI.SetPauseState();
        }
    }

    public void UpdateSlidePipeInfo()
    {
        // Pipe tracking runs only in the running state, with a 50-unit ray.
        if (this.m_oGameMgr.m_euGameState != EU_GAME_STATE.enum_game_state_running)
        {
            return;
        }

        UpdateRolerPosDataInPipeByRay(this.GetRayBeginPos(), 50);
    }


    /// <summary>
    /// 获取发射射线的起始位置
    /// </summary>
    /// <returns>射线的起始位置</returns>
    private Vector3 GetRayBeginPos()
    {
        // Rays start one unit above the player along its own up axis.
        return m_trsfrmRoler.position + m_trsfrmRoler.up;
    }

    private float m_fLastHeight;

    /// <summary>
    /// 检查下方是否存在管道
    /// </summary>
    private void CheckExistPipeBelow()
    {
        RaycastHit h;
        Vector3 dir = -m_trsfrmRoler.up;
        float rayLen = 50f;
        Vector3 beginPos = GetRayBeginPos();
        // This only counts as out of the pipe when the player is more than 10 units below the last
        // pipe height and the cast down along the roler also misses.
        if (m_fCurPosHeight - m_trsfrmRoler.position.y > 10f && !Physics.Raycast(beginPos, dir, out h, rayLen, CommonData.layerMaskPipeBody))
        {
            // In a slide QTE, pipe contact or an active shark or auto fly clears the count. After
            // more than 5 seconds in a slide QTE, the state goes back to normal instead. Otherwise
            // the fall counting below applies.
            if (m_euSlideState == EuSlideState.eu_qte_slide)
            {
                if (m_oControlSlide.m_euStateWithPipe == EuSlideStateWithPipe.enum_slide_state_touch)
                {
                    this.m_iFailCheckCount = 0;
                    return;
                }
                else if (this.m_oToolMgr.m_bSharkActive || this.m_oToolMgr.m_bActiveAutoFly)
                {
                    this.m_iFailCheckCount = 0;
                    return;
                }
                else if (m_bEnterQTESlidePipe && Time.time - m_fEnterQTESlidePipeTime > 5f)
                {
                    m_bEnterQTESlidePipe = false;
                    m_euSlideState = EuSlideState.eu_normal;
                    return;
                }
            }

            // Counts only while the player keeps dropping by more than 0.1 since the last check.
            // Example: with m_fCurPosHeight 20 and last height 8.5, a check at 8 counts 1; if the
            // next check finds 7, it counts 2 and the run ends. A check without such a drop resets
            // the count.
            if (m_fLastHeight - m_trsfrmRoler.position.y > 0.1f)
            {
                m_iFailCheckCount++;
                m_fLastHeight = m_trsfrmRoler.position.y;
                if (m_iFailCheckCount == MAX_CHECK_COUNT)
                {
                    FlurryHowDie(EuDieType.eu_sliding_out_pipe);
                    GameOver();
                }
            }
            else
            {
                this.m_iFailCheckCount = 0;
            }
        }
        else
        {
            // A pipe was found below, or the player is not far enough down, so following resumes
            // and the count resets.
            this.m_bStopFollow = false;
            this.m_iFailCheckCount = 0;
        }
    }

    private void InactiveSplash()
    {
        if (m_objSplash != null)
        {
            m_objSplash.SetActiveRecursively(false);
        }
    }


    private void TerminateGameLogic()
    {
        // Stops camera follow, ends the slide timer, sets the end state and moves the camera to
        // its out-of-pipe view.
        this.m_bStopFollow = true;
        CalculateTime.GetInstance().EndCurSlideTime();
        this.m_oGameMgr.m_euGameState = EU_GAME_STATE.enum_game_state_end;
        this.m_oCameraFollow.ShiftCameraToRolerOutPipe();
    }

    private void ToEndLine()
    {
        this.TerminateGameLogic();
    }

    private bool bFallIntoWater = false;

    private void GameOver()
    {
        // Does nothing once the state is end, so repeated fatal triggers act once until the state
        // changes again, and nothing during the countdown.
        if (m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_end)
        {
            return;
        }

        if (m_oGameMgr.m_euGameState == EU_GAME_STATE.enum_game_state_countdown)
        {
            return;
        }

        // Undoes a trip's half-speed time and turn block.
        Time.timeScale = 1f;
        m_bShortForbidRotate = false;

        TerminateGameLogic();

        DelayShowReviveUI();
    }

    private void VRDelayStopFloat()
    {
        // Acts only while VR move-follow is still on: it clears tools, turns move-follow off and
        // freezes the body.
        if (CameraFollow.GetInstance().m_bVRMoveFollow)
        {
            if (m_oToolMgr != null)
            {
                m_oToolMgr.ClearToolTime();
            }

            CameraFollow.GetInstance().m_bVRMoveFollow = false;

            ResetPhysicProperty(true, false);
        }
    }

    private void DelayShowReviveUI()
    {
        // Before the tutorial is finished, the game revives at once. In VR mode the result UI is
        // shown, the combo is banked and the floating stops 1 second later, with no death counted.
        // Otherwise the revive UI opens.
        if (m_oGameData.IsFinishTutorial())
        {
            if (ShiftSceneMgr.g_bVRMode)
            {
                UIMgr.Instance.ActiveVRModeResultUI();

                ResetComboData();

                Invoke("VRDelayStopFloat", 1f);
                return;
            }
            else
            {
                UIMgr.Instance.ActiveReviveUI();
            }
        }
        else
        {
            this.m_oGameMgr.Revive();
        }

        RaycastHit h;
        // If something lies within 10 units below and the end line has not been crossed, the body
        // is frozen kinematic so it stays in place.
        if (Physics.Raycast(this.m_trsfrmRoler.position, -Vector3.up, out h, 10f, 65535) && !this.bFallIntoWater)
         {
             ResetPhysicProperty(true, false);
         }

        CGameDataMgr.Instance.DiedTimes++;
        
        // Banks the current combo, so the next coin starts a fresh one.
        ResetComboData();
    }

    /// <summary>
    /// 从翻车动画状态转到游泳状态
    /// </summary>
    public void PlayTripToNormalAnim()
    {
        m_oRolerAnim.SetCurPlayAnim(EuAnimationType.anim_hypsokinesis);
    }


    /// <summary>
    /// 设置载物体状态
    /// </summary>
    /// <param name="bActive"></param>
    public void SetCarrierState(bool bActive)
    {
        // VR mode always hides the carrier. Otherwise it is shown only when asked for and the
        // carrier still exists; every other case hides it.
        if (ShiftSceneMgr.g_bVRMode)
        {
            bActive = false;
        }

        if (this.m_objCarrier == null)
        {
            return;
        }

        if (m_bExistCarrier && bActive)
        {
            this.m_objCarrier.SetActiveRecursively(true);
        }
        else
        {
            this.m_objCarrier.SetActiveRecursively(false);
        }
    }

    private float m_fCurPosHeight = 0f;

    private Vector3 m_vtVehicleInitPos;

    public bool m_bInWater = false;

    /// <summary>
    /// 获得当前管道法线方向和up向量夹角
    /// </summary>
    /// <param name="bInLeftSide">在管道左侧内部？</param>
    /// <returns>角度</returns>
    public float GetAngleCurNormalWithUp(out bool bInLeftSide)
    {
        return this.m_oControlSlide.GetAngleCurNormalWithUp(out bInLeftSide);
    }

    public int GetScores()
    {
        // Banked score plus the current, unbanked combo's score; 3000 banked and a 12-coin combo
        // worth 1400 give 4400.
        return m_iScores+m_iCurScores;
    }

    public void BlinkWithShark()
    {
        BlinkWithRoler();
        m_oSharkMeshBlink.ShowBlinkEffect();
    }

    public void BlinkWithRoler()
    {
        m_oRolerMeshBlink.ShowBlinkEffect();
    }

    public void ResetRolerBlink()
    {
        // Sets the illumination back to 1, which ends a blink.
        m_oRolerMeshBlink.ResetMeshValue(1f);
    }

    public void ResetIlluminationShark()
    {
        ResetRolerBlink();
        m_oSharkMeshBlink.ResetMeshValue(1f);
    }

    public void SetRotateAnim()
    {
        m_oRolerAnim.SetUsingRotateAnim();
    }

    private float m_fLastFlurryDieTime = -10f;
    public void FlurryHowDie(EuDieType euType)
    {
        // Reports at most one death every 10 real seconds, and the starting value of -10 lets the
        // first call through. Real time is used, so the half-speed trip does not stretch the
        // window.
        if (Time.realtimeSinceStartup - m_fLastFlurryDieTime < 10f)
        {
            return;
        }

        m_fLastFlurryDieTime = Time.realtimeSinceStartup;

        string strEffect = string.Empty;


        // The label lists the active effects in a fixed order, or Normal if none, then the death
        // type and, in VR mode, a VR prefix. Speed-up and reverse active with a slide-out give
        // AccelerateReverse_Die_SlideOut; other death types add no suffix.
        if (m_oToolMgr.fSpeedDownTime > 0)
        {
            strEffect += "Decelerate";
        }
        if (m_oToolMgr.fSpeedUpTime > 0)
        {
            strEffect += "Accelerate";
        }
        if (m_oToolMgr.fReverseTime > 0)
        {
            strEffect += "Reverse";
        }
        if (m_oToolMgr.GetBucketRemainTime() > 0)
        {
            strEffect += "bucket";
        }

        if (strEffect.Equals(string.Empty))
        {
            strEffect = "Normal";
        }

        switch (euType)
        {
            case EuDieType.eu_collide_obstacle:
                strEffect += "_Die_Obstacle";
                break;

            case EuDieType.eu_sliding_out_pipe:
                strEffect += "_Die_SlideOut";
                break;

            case EuDieType.eu_qte_fail:
                strEffect += "_Die_SlideQTE";
                break;
        }

        if (ShiftSceneMgr.g_bVRMode)
        {
            strEffect = "VR_" + strEffect;
        }

        Platform.FlurryDieType(strEffect);
    }

    /// <summary>
    /// Metres slid in this run, reset in Awake; the saved total rises alongside it.
    /// </summary>
    public long m_lCurSlideMeters;
    
    public void HideRoler()
    {
        // Hides the rider, ornament, carrier and any frog pieces; the Unity object tests treat
        // destroyed objects as missing.
        m_oRolerAnim.HideRoler();
        if (m_objDecorate)
            m_objDecorate.SetActiveRecursively(false);
        if (m_objCarrier)
            m_objCarrier.SetActiveRecursively(false);
        if (m_arrFrog != null)
        {
            for (int i = 0; i < m_arrFrog.Length; i++)
            {
                m_arrFrog[i].SetActiveRecursively(false);
            }
        }
    }
}
