/*
 * Drives a Unity camera that follows the player's character through several modes by swapping the
 * m_dgFollow delegate, which LateUpdate calls every frame. Awake and Start set up the main camera,
 * a child camera aimed at the character, motion blur and per-layer cull distances, then load
 * per-character offsets from CameraData. Public Shift* methods move the delegate between a
 * pre-start orbit, the sliding follow (first person, third person, or a timed blend between them),
 * QTE follows and a gyroscope-driven VR follow. Coroutines and Invoke timers add field-of-view
 * changes, blur fades and follow pauses on top. These share state such as m_fFollowPosPercent,
 * m_bDelayEnd and the static follow-type fields.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only if it still points at this object, so a newer
	/// instance is not cleared by an older one being destroyed.
	/// </summary>
	private static CameraFollow m_oInstance = null;
	
	public static CameraFollow GetInstance()
	{
		return m_oInstance;
	}
	
	public enum EuCameraFollow
	{
        eu_first_person_follow,
        eu_third_person_follow,
        eu_transition_first_to_third,
        eu_transition_third_to_first,
	}
	
	/// <summary>
	/// Seconds for the QTE curve to run from 0 to 1, and the cap on m_fQTEFlyTime.
	/// </summary>
	private const float FLY_DURATION_TIME = 1.5f;
    /// <summary>
    /// Camera-to-character distance that triggers RecoveryDelay in LerpOffHeight, and the starting
    /// delayed distance for third person.
    /// </summary>
    private const float DELAY_FOLLOW_DIS = 10f;
	
	private Vector3 vtCameraPosRelativeRoler;
    private Vector3 m_vtNearFollowPos;
    private Vector3 m_vtNormalFollowPos;
	private Vector3 m_vtFarFollowPos;
	private Vector3 m_vtQTEReadyPos;
	private Vector3 m_vtLastVelocityDir;   
	private Vector3 m_vtLastPosRoler;
	private float m_fCameraPosFactor = 4f;
	private Player m_oPlayer;
	/// <summary>
	/// Ranges from -1 to 1: positive values blend toward the near or up-hill offsets, negative ones
	/// toward the far or down-hill offsets.
	/// </summary>
	private float m_fFollowPosPercent;
	
	private bool m_bFollow;
	
	/// <summary>
	/// Ranges from -1 to 1 and shifts the look-at point sideways by up to 0.7 units along the
	/// character's right axis.
	/// </summary>
	private float m_fRotatePosPercent;
	
	public GameObject m_objSpeedLine;

	private Vector3 vtRelative;
	private MotionBlur m_oMotionBlur;
	/// <summary>
	/// True until the first SetInitCameraData call, which places the camera in front of the
	/// character instead of behind it.
	/// </summary>
	private bool m_bInit = true;
	
    private bool m_bActiveBlurFlag;
    private bool m_bDisappearBlur = false;
    private float m_fBeginBlurTime;
	
	private bool m_bRotateAroundRoler = true;
	
	private Vector3 vtUpDir;
	
	private bool m_bShake = false;
	private Common.ActionDelegate m_dgFollow;
	
	private float m_fShakeRange = 0.001f;
    /// <summary>
    /// These three views are lowered by SetCameraCullDistance on the small-phone configuration, so
    /// they are not constant.
    /// </summary>
    private int MAIN_CAMERA_INIT_VIEW = 100;
    private int MAIN_CAMERA_SLIDE_VIEW = 140;
    private int ROLER_CAMERA_VIEW = 85;
	private bool m_bIncreaseTimeScale = false;

    private Vector3 runStatelookPos;
	
	private float m_fQTEFlyTime;
    private float m_fCurFollowHeight = 1.4f;
    private float m_fFollowHeightNoShark = 1.4f;
	
	private float m_fLookFactor;
	
	private GameMgr m_oGameMgr;

	private float m_fLookAtOff =  1.1f;
	
	private float m_fFollowTailOff = 3f;
	private float m_fFollowHeightWithShark;
	/// <summary>
	/// While false, GetThirdPersonFollowPos returns the camera's current position, so a
	/// third-person camera holds still until RecoveryDelay sets this.
	/// </summary>
	private bool m_bDelayEnd = false;
	public AnimationCurve m_oAnimCurveQTEFly;
	
	private float m_fCurTailOff;
	
	private float m_fFollowTailWithSharkOff;
	
	public bool m_bExistShark = false;

    public bool m_bExistGlider = false;
	
	private Camera m_oRolerCamera;
	
	private Camera m_oMainCamera;
	
	/// <summary>
	/// Static, so it persists across scene reloads; it is saved through CGameDataMgr whenever
	/// ShiftCameraFollowType toggles it.
	/// </summary>
	public static bool g_bFirstPersonFollow = false;
	
	private float m_fDelayDistance;
	
	private float FPFHeightOff = 1.5f;

    private float glider_height_off = 2f;
	
	private float upLimitHeight;
	
	private float upLimitDis;
	
	private float downLimitHeight;
	
	private float downLimitDis;
	
	/// <summary>
	/// Added to the transition progress per second, so a first/third person switch takes about 2
	/// seconds.
	/// </summary>
	private float m_fShiftRatio = 0.5f;

	public static bool g_bGlaxyY = false;

	/// <summary>
	/// Static and read by NormalSlideFollowSetCameraPos to pick which of the four follow routines
	/// runs.
	/// </summary>
	public static EuCameraFollow m_euFollowType;
	
	private CameraData m_oCameraData;

    public Quaternion m_gyroRotationOff;
    private bool m_bCompletedgyroOff = false;
    public static bool m_bSupportGyro = false;
    private Gyroscope gyro;

    public Transform trsUICamera3D;
    public bool m_bVRMoveFollow = true;

    private GameObject mainCameraNewParent;
    private GameObject UICameraNewParent3d;

	private void Awake()
	{
		m_oInstance = this;
		m_oMotionBlur = gameObject.GetComponent<MotionBlur>();
		m_oMotionBlur.enabled = false;
		m_bFollow = true;
		// The child camera that renders the character; its field of view is animated separately
		// from the main camera.
		m_oRolerCamera = gameObject.transform.FindChild("LookRolerCamera").gameObject.camera;
		m_oMainCamera = Camera.mainCamera;
		m_oMainCamera.cullingMask = ~(1 << (int)EuGameLayerDefine.GameLayer_Plyaer);  ////Everything 就是 -1   该字段是排除几个角色层，角色往画面跑时不会把自己也照进去
		// The phone's configuration sets the fields of view before they are used.
		camera.layerCullDistances = SetCameraCullDistance();
		m_oMainCamera.fieldOfView = MAIN_CAMERA_INIT_VIEW;
		m_oRolerCamera.fieldOfView = MAIN_CAMERA_INIT_VIEW;

		// In VR mode the camera waits in WaitTriggerStart, which only tilts the 3D UI camera,
		// until ClickStart switches to the pre-start orbit.
		if (ShiftSceneMgr.g_bVRMode)
        {
            EnableGyro();
		    m_dgFollow = WaitTriggerStart;
		}
		else
			m_dgFollow = FollowBeforeStart;

		
		// These keys map time 0 to 0 and FLY_DURATION_TIME to 1, giving the 0..1 value the QTE
		// follows evaluate.
		m_oAnimCurveQTEFly.AddKey(0,0);
		m_oAnimCurveQTEFly.AddKey(FLY_DURATION_TIME,1);

		// On two specific phone models the skybox component is turned off; the second one also
		// raises the static g_bGlaxyY flag.
		string strPhoneCode = Platform.GetPhoneModel();

		if(strPhoneCode.Equals("SM-T210"))
		{
			Skybox board = gameObject.GetComponent<Skybox>();
			board.enabled = false;
		}
		else if(strPhoneCode.Equals("GT-S5360"))
		{
			g_bGlaxyY = true;
			Skybox board = gameObject.GetComponent<Skybox>();
			board.enabled = false;
		}
	}
	
	private void Start()
	{
		m_oPlayer = Player.GetInstance();
		
		// Must run before SetInitCameraData, which reads m_vtNormalFollowPos, m_fFollowTailOff and
		// m_fLookAtOff loaded here.
		InitFollowData();
		
		SetInitCameraData();
		// The camera becomes a child of the character until ShiftCameraFollowToTransition detaches
		// it.
		transform.parent = m_oPlayer.m_trsfrmRoler;

		m_oGameMgr = GameMgr.Instance;
		// The saved preference sets both the static mode and the flag, so the sliding follow
		// starts in the mode last chosen.
		if(CGameDataMgr.Instance.IsFirstFollow())
		{
			m_euFollowType = EuCameraFollow.eu_first_person_follow;
			g_bFirstPersonFollow = true;
		}
		else
		{
			m_euFollowType = EuCameraFollow.eu_third_person_follow;
			g_bFirstPersonFollow = false;
		}
	}

    /// <summary>
    /// Builds Unity's 32-entry per-layer cull table; entries left at zero fall back to the far clip
    /// plane. On small phones it also lowers the three field-of-view settings as a side effect.
    /// </summary>
    public float[] SetCameraCullDistance()
    {
        float[] distances = new float[32];
        float cullingDistances = 100f;

        if (CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
        {
            cullingDistances = 45f;
            MAIN_CAMERA_INIT_VIEW = 70;
            MAIN_CAMERA_SLIDE_VIEW = 100;
            ROLER_CAMERA_VIEW = 55;
        }
        else if (CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_lower)
            cullingDistances = 100f;

        // Layers 9, 8 and 11 always get the distance; layer 10 gets it only in the forest scene or
        // on small phones, and layer 0 only on small phones.
        distances[9] = cullingDistances;
        distances[8] = cullingDistances;
        distances[11] = cullingDistances;

        if (GameMgr.g_euSceneType == EuSceneType.eu_scene_forest)
			distances[10] = cullingDistances;

        if (CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
        {
            distances[10] = cullingDistances;
            distances[0] = cullingDistances;
        }

        return distances;
    }

    private void OnDestroy()
    {
        if (m_oInstance == this)
            m_oInstance = null;
    }

    void LateUpdate()
    {
        // All per-frame camera behaviour goes through this delegate, so the active mode is
        // whatever method was last assigned to m_dgFollow.
        m_dgFollow();
    }
	
	/// <summary>
	/// Called every sliding frame. While blur is active it adds the seconds since EnableBlur, and
	/// while fading it subtracts the seconds since DisableBlur, so the amount changes faster the
	/// longer either phase lasts.
	/// </summary>
	private void BlurEffect()
	{
		if(m_bActiveBlurFlag)
		{
			SetBlurAmount(Time.time - m_fBeginBlurTime);
		}
		
		if(m_bDisappearBlur)
		{
			SetBlurAmount(-(Time.time - m_fBeginBlurTime));
		}	
	}	
	
	/// <summary>
	/// Smoothed chase position used by the QTE follows. The direction accumulates the character's
	/// frame movement plus a little of its forward axis and is re-normalized. The camera then lerps
	/// toward a point placed back along that direction by the z offset and up by the y offset.
	/// </summary>
	private void SetCameraFollowPos()
	{ 	  
		Vector3 vtRoler = m_oPlayer.m_trsfrmRoler.position;
		
		// Adding raw displacement before normalizing lets the camera trail the actual path of
		// travel rather than only the facing.
		m_vtLastVelocityDir += vtRoler - m_vtLastPosRoler;
       
		m_vtLastPosRoler = vtRoler;
		
		m_vtLastVelocityDir += m_oPlayer.m_trsfrmRoler.forward * Time.deltaTime;
		m_vtLastVelocityDir = m_vtLastVelocityDir.normalized;    
    
        // Each frame the percent eases toward -1, so during QTEs the offset drifts toward the far
        // position. For example, at -0.5 the offset is halfway between normal and far.
        m_fFollowPosPercent = Mathf.Lerp(m_fFollowPosPercent, -1f, Time.deltaTime);
        if (m_fFollowPosPercent >= 0)
            vtCameraPosRelativeRoler = m_vtNormalFollowPos + (m_vtNearFollowPos - m_vtNormalFollowPos) * m_fFollowPosPercent;
        else
            vtCameraPosRelativeRoler = m_vtNormalFollowPos + (m_vtFarFollowPos - m_vtNormalFollowPos) * Mathf.Abs(m_fFollowPosPercent);
       

        Vector3 vtCameraPos = m_oPlayer.m_trsfrmRoler.position + m_vtLastVelocityDir * vtCameraPosRelativeRoler.z + m_oPlayer.m_trsfrmRoler.up * vtCameraPosRelativeRoler.y;
       
        transform.position = Vector3.Lerp(transform.position, vtCameraPos, m_fCameraPosFactor * Time.deltaTime);
    }

	private void QTEFLYSlideFollow()
	{
		// Example: halfway through (0.75 s), the curve value is 0.5 with the added keys, giving a
		// position factor of 1*0.5 + 8*0.5 = 4.5, so the chase tightens as the fly goes on.
		m_fQTEFlyTime+= Time.deltaTime;

		if(m_fQTEFlyTime > FLY_DURATION_TIME)
			m_fQTEFlyTime = FLY_DURATION_TIME;
		
		float value = m_oAnimCurveQTEFly.Evaluate(m_fQTEFlyTime);
		
		m_fCameraPosFactor = 1f * (1f - value) + 8f * value;
		
		SetCameraFollowPos();
		
		// At value 0 the camera looks at the character's position; by value 1 it looks one unit
		// ahead and m_fLookAtOff above.
		Vector3 vtLook = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward * value + Vector3.up * m_fLookAtOff * value;
		transform.LookAt(vtLook);
	}

    /// <summary>
    /// Same easing as QTEFLYSlideFollow, but keeps the fixed position factor set by
    /// ShiftCameraQTEJumpFollow.
    /// </summary>
    private void QTEJumpFollow()
    {
        m_fQTEFlyTime += Time.deltaTime;

        if (m_fQTEFlyTime > FLY_DURATION_TIME)
            m_fQTEFlyTime = FLY_DURATION_TIME;

        float value = m_oAnimCurveQTEFly.Evaluate(m_fQTEFlyTime);

        SetCameraFollowPos();

        Vector3 vtLook = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward * value + Vector3.up * m_fLookAtOff * value;
        transform.LookAt(vtLook);
    }

	/// <summary>
	/// Blur is stepped first and shake last, so the shake offset is applied on top of the freshly
	/// computed follow position.
	/// </summary>
	private void SlideFollow()
	{
		BlurEffect();

		NormalSlideFollow();

        CameraShake();
    }

    private void NormalSlideFollow()
    {
        // The camera freezes only when following is paused and the game is not running. On
        // reaching the terminal it keeps turning to face the character without moving.
        if (!m_bFollow && m_oGameMgr.m_euGameState != EU_GAME_STATE.enum_game_state_running)
        {
            if (m_oPlayer.m_bArriveTerminal)
            {
                transform.LookAt(m_oPlayer.m_trsfrmRoler.position);
            }

            return;
        }

        NormalSlideFollowSetCameraPos();
    }

    /// <summary>
    /// Blends from the current camera toward the third-person position as progress goes 0 to 1 at
    /// m_fShiftRatio per second, then switches the mode. Because the current position is mixed in
    /// each frame, the movement eases in before landing exactly on the target at progress 1.
    /// </summary>
    private void FirstToThirdFollow()
    {
        Vector3 vtCameraThirdPersonFollowPos = GetThirdPersonFollowPos();

             m_fShiftCameraProgress += m_fShiftRatio * Time.deltaTime;
        if (m_fShiftCameraProgress >= 1.0f)
        {
            m_fShiftCameraProgress = 1.0f;
            m_euFollowType = EuCameraFollow.eu_third_person_follow;
        }

        transform.position = transform.position * (1.0f - m_fShiftCameraProgress) + vtCameraThirdPersonFollowPos * m_fShiftCameraProgress;

        Quaternion qRotate = m_oPlayer.m_trsfrmRoler.rotation;
        transform.rotation = Quaternion.Lerp(transform.rotation, qRotate, Time.deltaTime);

        Vector3 vtLookThirdPerson = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward + Vector3.up * m_fLookAtOff;
        Vector3 vtLookThirdPersonOnRotateData = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward + Vector3.up * m_fLookAtOff + m_oPlayer.m_trsfrmRoler.right * m_fRotatePosPercent * 0.7f;
        // The look target blends from straight ahead to the side-shifted look used by
        // ThirdPersonFollow, so the end of the blend matches that mode without a jump.
        vtLookThirdPerson = vtLookThirdPerson * (1.0f - m_fShiftCameraProgress) + vtLookThirdPersonOnRotateData * m_fShiftCameraProgress;
        transform.LookAt(vtLookThirdPerson);
    }

    /// <summary>
    /// Mirror of FirstToThirdFollow. It also rotates twice as fast and blends the up vector from
    /// world up to the character's scaled up axis used by FirstPersonFollow.
    /// </summary>
    private void ThirdToFirstFollow()
    {
        Vector3 vtCameraFirstPersonFollowPos = GetFirstPersonFollowPos();

        Quaternion qRotate = m_oPlayer.m_trsfrmRoler.rotation;

             m_fShiftCameraProgress += m_fShiftRatio * Time.deltaTime;
        if (m_fShiftCameraProgress >= 1.0f)
        {
            m_fShiftCameraProgress = 1.0f;
            m_euFollowType = EuCameraFollow.eu_first_person_follow;
        }

        transform.position = transform.position * (1.0f - m_fShiftCameraProgress) + vtCameraFirstPersonFollowPos * m_fShiftCameraProgress;
        transform.rotation = Quaternion.Lerp(transform.rotation, qRotate, 2.0f * Time.deltaTime);

        Vector3 vtLookFirstPerson = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward + Vector3.up * m_fLookAtOff;
        Vector3 vtLookFirstPersonOnSlideData = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward * m_oCameraData.m_fFirstPersonFollowLookForwardOff;
        vtLookFirstPersonOnSlideData = vtLookFirstPerson * (1.0f - m_fShiftCameraProgress) + vtLookFirstPersonOnSlideData * m_fShiftCameraProgress;

        Vector3 vtUpThirdPerson = Vector3.up;
        Vector3 vtUpFirstPersonOnSlideData = m_oPlayer.m_trsfrmRoler.up * m_oCameraData.m_fFirstPersonFollowLookUpOff;
        Vector3 vtUp = vtUpThirdPerson * (1.0f - m_fShiftCameraProgress) + vtUpFirstPersonOnSlideData * m_fShiftCameraProgress;

        transform.LookAt(vtLookFirstPersonOnSlideData, vtUp);
    }

    /// <summary>
    /// Example: with m_fFollowPosPercent 0.4 and a data offset of 1, the forward offset is 0.4*0.75
    /// + 1 = 1.3.
    /// </summary>
    private float GetFPFDisOff()
    {
        return m_fFollowPosPercent * 0.75f + m_oCameraData.m_fFirstPersonFollowDisOff;
    }

    private float GetFPFHeightOff()
    {
        return m_oCameraData.m_fFirstPersonFollowHeightOff;
    }

    /// <summary>
    /// Smoothed forward offset; it persists between frames so changes in the target ease in at
    /// Time.deltaTime per frame.
    /// </summary>
    private float FPFDisOff;

    private Vector3 GetFirstPersonFollowPos()
    {
        // A shark or glider pulls the camera back (percent - 4, minus glider_height_off more for
        // the glider) and raises it toward 2.5 instead of the per-character values.
        if (m_bExistShark)
        {
            FPFDisOff = Mathf.Lerp(FPFDisOff, m_fFollowPosPercent - 4f, Time.deltaTime);
            FPFHeightOff = Mathf.Lerp(FPFHeightOff, 2.5f, Time.deltaTime);
        }
        else if (m_bExistGlider)
        {
            FPFDisOff = Mathf.Lerp(FPFDisOff, m_fFollowPosPercent - 4f - glider_height_off, Time.deltaTime);
            FPFHeightOff = Mathf.Lerp(FPFHeightOff , 2.5f , Time.deltaTime);
        }
        else
        {
            FPFDisOff = Mathf.Lerp(FPFDisOff, GetFPFDisOff(), Time.deltaTime);
            FPFHeightOff = Mathf.Lerp(FPFHeightOff, GetFPFHeightOff(), Time.deltaTime);
        }

        return m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.up * FPFHeightOff + m_oPlayer.m_trsfrmRoler.forward * FPFDisOff;
    }

	
	/// <summary>
	/// Places the camera exactly at the smoothed first-person point with no extra lerp, and rolls
	/// with the character by using its up axis as the look-up vector.
	/// </summary>
	private void FirstPersonFollow()
	{
        Vector3 vtCameraFirstPersonFollowPos = GetFirstPersonFollowPos();

        transform.position = vtCameraFirstPersonFollowPos;
        Vector3 vtLook = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward * m_oCameraData.m_fFirstPersonFollowLookForwardOff;
        vtLook += m_oPlayer.m_trsfrmRoler.right * m_fRotatePosPercent * 0.7f;
        transform.LookAt(vtLook, m_oPlayer.m_trsfrmRoler.up * m_oCameraData.m_fFirstPersonFollowLookUpOff);
    }

    /// <summary>
    /// Eases the up-hill and down-hill limits toward the CameraData values, with +1 height and +4
    /// distance for a shark and glider_height_off more for a glider. It then mixes them with the
    /// normal offsets by m_fFollowPosPercent into m_fCurFollowHeight and m_fCurTailOff.
    /// </summary>
    private void LerpThirdPersonData()
    {
        if (m_bExistShark)
        {
            upLimitHeight = Mathf.Lerp(upLimitHeight, m_oCameraData.UpHillHeightOff + 1, 2f * Time.deltaTime);
            upLimitDis = Mathf.Lerp(upLimitDis, m_oCameraData.UpHillDisOff + 4, 2f * Time.deltaTime);
            downLimitHeight = Mathf.Lerp(downLimitHeight, m_oCameraData.DownHillHeightOff + 1, 2f * Time.deltaTime);
            downLimitDis = Mathf.Lerp(downLimitDis, m_oCameraData.DownHillDisOff + 4, 2f * Time.deltaTime);
        }
        else if (m_bExistGlider)
        {
            upLimitHeight = Mathf.Lerp(upLimitHeight, m_oCameraData.UpHillHeightOff + 1 + glider_height_off, 2f * Time.deltaTime);
            upLimitDis = Mathf.Lerp(upLimitDis, m_oCameraData.UpHillDisOff + 4 + glider_height_off, 2f * Time.deltaTime);
            downLimitHeight = Mathf.Lerp(downLimitHeight, m_oCameraData.DownHillHeightOff + 1 + glider_height_off, 2f * Time.deltaTime);
            downLimitDis = Mathf.Lerp(downLimitDis, m_oCameraData.DownHillDisOff + 4 + glider_height_off, 2f * Time.deltaTime);
        }
        else
        {
            upLimitHeight = Mathf.Lerp(upLimitHeight, m_oCameraData.UpHillHeightOff, 2f * Time.deltaTime);
            upLimitDis = Mathf.Lerp(upLimitDis, m_oCameraData.UpHillDisOff, 2f * Time.deltaTime);
            downLimitHeight = Mathf.Lerp(downLimitHeight, m_oCameraData.DownHillHeightOff, 2f * Time.deltaTime);
            downLimitDis = Mathf.Lerp(downLimitDis, m_oCameraData.DownHillDisOff, 2f * Time.deltaTime);
        }

        if (m_fFollowPosPercent >= 0)
        {
            m_fCurFollowHeight = m_oCameraData.NormalHeightOff * (1.0f - m_fFollowPosPercent) + upLimitHeight * m_fFollowPosPercent;
            m_fCurTailOff = m_oCameraData.NormalDisOff * (1.0f - m_fFollowPosPercent) + upLimitDis * m_fFollowPosPercent;
        }
        else
        {
            // Example: at percent -0.25, height = downLimitHeight*0.25 + NormalHeightOff*0.75.
            float fEndPercent = -m_fFollowPosPercent;
            m_fCurFollowHeight = downLimitHeight * fEndPercent + m_oCameraData.NormalHeightOff * (1 - fEndPercent);
            m_fCurTailOff = downLimitDis * fEndPercent + m_oCameraData.NormalDisOff * (1 - fEndPercent);
        }
    }

    /// <summary>
    /// Third-person target. It always updates the smoothed offsets, but it only computes a new
    /// point once m_bDelayEnd is set; before that the current position comes back unchanged.
    /// </summary>
    private Vector3 GetThirdPersonFollowPos()
    {   
        Vector3 vtCameraPos = transform.position;

        LerpThirdPersonData();
        float fRolerRotateY = m_oPlayer.m_trsfrmRoler.eulerAngles.y;

        float fCameraRotateY = transform.eulerAngles.y;
        // Yaw and height ease at 6 and 4 per second, while the behind distance eases at 1 per
        // second, so turns are followed faster than distance changes.
        fCameraRotateY = Mathf.LerpAngle(fCameraRotateY, fRolerRotateY, 6.0f * Time.deltaTime);

        float fCameraHeight = m_oPlayer.m_trsfrmRoler.position.y + m_fCurFollowHeight;
        float fCameraThidPersonHeight = transform.position.y;
        fCameraThidPersonHeight = Mathf.Lerp(fCameraThidPersonHeight, fCameraHeight, 4.0f * Time.deltaTime);

        if (m_bDelayEnd)
        {
            m_fDelayDistance = Mathf.Lerp(m_fDelayDistance, m_fCurTailOff, Time.deltaTime);
            Quaternion qFollowDir = Quaternion.Euler(0f, fCameraRotateY, 0f);

            vtCameraPos = m_oPlayer.m_trsfrmRoler.position;
            vtCameraPos -= qFollowDir * Vector3.forward * m_fDelayDistance;

            RaycastHit hit;
            float fRayDistance;

            fRayDistance = (m_oPlayer.m_trsfrmRoler.position - vtCameraPos).magnitude;
            // If pipe geometry lies between the character and the camera, the camera is lifted at
            // least to the hit point's height.
            if (Physics.Raycast(m_oPlayer.m_trsfrmRoler.position, (vtCameraPos - m_oPlayer.m_trsfrmRoler.position).normalized, out hit, fRayDistance, CommonData.layerMaskPipeBody))
            {
                if (fCameraThidPersonHeight < hit.point.y)
                {
                    fCameraThidPersonHeight = hit.point.y;
                }
            }

            vtCameraPos.y = fCameraThidPersonHeight;

            // Keeps the camera at least 1.2 units above any pipe surface found within 20 units
            // below it.
            if (Physics.Raycast(vtCameraPos, -Vector3.up, out hit, 20f, CommonData.layerMaskPipeBody))
            {
                float distance = vtCameraPos.y - hit.point.y;
                if (distance < 1.2f)
                {
                    vtCameraPos.y = hit.point.y + 1.2f;
                }
            }
        }

        return vtCameraPos;
    }
	
	private void ThirdPersonFollow()
	{
        Vector3 vtCameraThirdPersonFollowPos = GetThirdPersonFollowPos();

        transform.position = vtCameraThirdPersonFollowPos;
        // Looks one unit ahead of the character, m_fLookAtOff up, and sideways by the rotate
        // percent.
        Vector3 vtLookThirdPerson = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward + Vector3.up * m_fLookAtOff 
                                     + m_oPlayer.m_trsfrmRoler.right * m_fRotatePosPercent * 0.7f;
        transform.LookAt(vtLookThirdPerson);
    }
	
	private void NormalSlideFollowSetCameraPos()
	{
		// The slide controller's state steers m_fFollowPosPercent toward 1, -1 or 0. The QTE
		// states leave it unchanged.
		switch(m_oPlayer.m_oControlSlide.m_euFollowState)
		{
		case EuCameraFollowState.enum_camera_speeddown:
			{
				m_fFollowPosPercent = Mathf.Lerp(m_fFollowPosPercent,1,Time.deltaTime);
			}break;
		case EuCameraFollowState.enum_camera_speedup:
			{
				m_fFollowPosPercent = Mathf.Lerp(m_fFollowPosPercent,-1,Time.deltaTime);
			}break;
		case EuCameraFollowState.enum_camera_normal:
			{
				m_fFollowPosPercent = Mathf.Lerp(m_fFollowPosPercent,0,Time.deltaTime);
			}break;
		case EuCameraFollowState.enum_camera_qteready:
		{
		}break;
		case EuCameraFollowState.enum_camera_qteshow:
		{
		}break;
			
		}
		
		switch(m_oPlayer.m_oControlSlide.m_euRotateState)
		{
		case EuRotateState.enum_to_left:
		{
				m_fRotatePosPercent = Mathf.Lerp(m_fRotatePosPercent, -1, Time.deltaTime);
		}break;
		case EuRotateState.enum_to_right:
		{
				m_fRotatePosPercent = Mathf.Lerp(m_fRotatePosPercent, 1, Time.deltaTime);
		}break;
		case EuRotateState.enum_to_idle:
		{
				m_fRotatePosPercent = Mathf.Lerp(m_fRotatePosPercent, 0, Time.deltaTime);
		}break;
		}

        // Dispatches on the static mode, which the two transition methods flip to their end mode
        // when progress reaches 1.
        switch (m_euFollowType)
        {
            case EuCameraFollow.eu_first_person_follow:
                FirstPersonFollow();
                break;
            case EuCameraFollow.eu_third_person_follow:
                ThirdPersonFollow();
                break;
            case EuCameraFollow.eu_transition_first_to_third:
                FirstToThirdFollow();
                break;
            case EuCameraFollow.eu_transition_third_to_first:
                ThirdToFirstFollow();
                break;
        }

	}
	
    #region 19-2围栏的一些操作
	
	/// <summary>
	/// Starts a blend toward the other mode and persists the new choice. When leaving first person,
	/// the offsets are refreshed and the delayed distance is set to the current tail offset so the
	/// third-person target starts at its settled distance.
	/// </summary>
	public void ShiftCameraFollowType()
	{
        if (g_bFirstPersonFollow)
        {
            m_euFollowType = EuCameraFollow.eu_transition_first_to_third;

            LerpThirdPersonData();
            m_fDelayDistance = m_fCurTailOff;
        }
        else
        {
            m_euFollowType = EuCameraFollow.eu_transition_third_to_first;
        }

        m_fShiftCameraProgress = 0.0f;
        g_bFirstPersonFollow = !g_bFirstPersonFollow;

        CGameDataMgr.Instance.SaveFollowType(g_bFirstPersonFollow);
	}

	/// <summary>
	/// Detaches from the character and parks the follow on an empty method, so the camera stays
	/// where it is.
	/// </summary>
	public void ShiftCameraFollowToTransition()
	{
		transform.parent = null;
		 
		m_dgFollow = TransitionToSlide;
	}
	
	private void TransitionToSlide()
	{
		
	}
	
	/// <summary>
	/// Restores normal time. In VR it is the first call that computes the gyro offset and adds the
	/// camera parent, since m_bCompletedgyroOff stops later calls from doing either.
	/// </summary>
	public void ShiftCameraFollowToNormal()
	{
        Time.timeScale = 1f;

        if (ShiftSceneMgr.g_bVRMode)
        {
            if (!m_bCompletedgyroOff)
            {
                Input.gyro.enabled = true;
                InitEulerOffFromReality();
                m_dgFollow = VRNormalFollow;
            }
        }
        else
        {
            m_dgFollow = SlideFollow;
        }
        
	}

	public void ShiftCameraQTEFollow()
	{
        if (ShiftSceneMgr.g_bVRMode)
            return;

		// Resetting the last position makes the first QTE frame add no movement to the follow
		// direction instead of a jump from a stale position.
		m_vtLastPosRoler = m_oPlayer.m_trsfrmRoler.position;
		m_dgFollow = QTEFLYSlideFollow;
		m_fQTEFlyTime = 0f;
	}

    public void ShiftCameraQTEJumpFollow()
    {
        if (ShiftSceneMgr.g_bVRMode)
            return;

        m_vtLastPosRoler = m_oPlayer.m_trsfrmRoler.position;
        m_dgFollow = QTEJumpFollow;
        m_fQTEFlyTime = 0f;
        // A fixed factor of 6 gives the jump a firm chase rate that QTEJumpFollow does not change.
        m_fCameraPosFactor = 6f;
    }

	#endregion
	
	private void InitFollowData()
	{
		CameraDataMgr oCameraDataMgr = new CameraDataMgr();
		// Camera offsets are chosen by the selected character index.
		m_oCameraData = oCameraDataMgr.GetRoerData((EuRoler)SelectUI.m_iSelectRolerIndex);

        m_fFollowTailOff = m_oCameraData.NormalDisOff;
		m_fCurTailOff = m_fFollowTailOff;
		
		m_fFollowTailWithSharkOff = m_oCameraData.FollowTailWithSharkOff;

		m_vtNormalFollowPos = m_oCameraData.NormalFollowPos;
		m_vtNearFollowPos = m_oCameraData.NearFollowPos;
		m_vtFarFollowPos = m_oCameraData.FarFollowPos;
		
		m_fLookAtOff = m_oCameraData.LookAtOff;
		
		m_fFollowHeightNoShark = m_oCameraData.NormalHeightOff;
		m_fCurFollowHeight = m_fFollowHeightNoShark;
		
		m_fFollowHeightWithShark = m_oCameraData.NormalHeightOff + 1;
		m_fFollowTailWithSharkOff = m_oCameraData.NormalDisOff + 4;
	}

	/// <summary>
	/// Resets the follow state. On the very first call it sets a start pose five units along world
	/// +Z from the character, facing it. Later calls snap to the current mode's pose. In every case
	/// the delayed third-person follow is held, blur fades and shaking stops.
	/// </summary>
	private void SetInitCameraData() 
	{
		m_vtLastVelocityDir = m_oPlayer.m_trsfrmRoler.forward;	
		m_vtLastPosRoler = m_oPlayer.m_trsfrmRoler.position;
		
		if(m_bInit)
		{
			transform.position = m_oPlayer.m_trsfrmRoler.position + new Vector3(0, 0, 5) + m_oPlayer.m_trsfrmRoler.up*m_vtNormalFollowPos.y;
			m_bInit = false;
			
			Vector3 viewLookDir = m_oPlayer.m_trsfrmRoler.position - transform.position;
			if(viewLookDir != Vector3.zero)
			{
				Quaternion qLook= Quaternion.LookRotation(viewLookDir.normalized);
				transform.rotation = qLook;
			}
		}
        else if (g_bFirstPersonFollow)
        {
            FirstPersonFollow();
        }
		else
		{
			transform.position = m_oPlayer.m_trsfrmRoler.position + new Vector3(0, 2, 0);
			transform.position -= m_oPlayer.m_trsfrmRoler.forward*m_fFollowTailOff;
            Vector3 vtLook = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.forward + Vector3.up * m_fLookAtOff;
			transform.LookAt(vtLook);
		}
		
		// Holds the third-person position until LerpOffHeight calls RecoveryDelay.
		m_bDelayEnd = false;

		DisableBlur();
		m_bShake = false;
	}

	
	/// <summary>
	/// Runs once per hold. It starts the delayed distance at DELAY_FOLLOW_DIS when third person is
	/// saved, otherwise at the normal distance, and GetThirdPersonFollowPos then eases it toward
	/// the current tail offset.
	/// </summary>
	private void RecoveryDelay() 
	{ 
		if(!m_bDelayEnd)
		{
			m_bDelayEnd = true;

			if(!CGameDataMgr.Instance.IsFirstFollow())
				m_fDelayDistance = DELAY_FOLLOW_DIS;
			else
				m_fDelayDistance = m_oCameraData.NormalDisOff;
		}
	}

	/// <summary>
	/// Ignored before Start has placed the camera. Otherwise it switches to the sliding follow and
	/// starts the field-of-view animation.
	/// </summary>
	public void ExecuteOffCoroutine()
	{
		if(m_bInit) return;

        m_fCurFollowHeight = 2f;
        ShiftCameraFollowToNormal();
		StartCoroutine(LerpOffHeight());   
	}

	/// <summary>
	/// Static, so transition progress is shared by all instances and kept across reloads;
	/// ShiftCameraFollowType resets it.
	/// </summary>
	private static float m_fShiftCameraProgress;
	
	private IEnumerator LerpOffHeight()
	{
        // When the game is not running this waits one frame only, then continues regardless.
        if (m_oGameMgr.m_euGameState != EU_GAME_STATE.enum_game_state_running)
            yield return null;

		while(true)
		{
			// Once the character has pulled more than DELAY_FOLLOW_DIS away from the held camera,
			// the third-person follow is released.
			if(Vector3.Distance(m_oPlayer.m_trsfrmRoler.position,transform.position) > DELAY_FOLLOW_DIS)
			{
				RecoveryDelay();
			}
            bool bEndDecreaseRolerCamera = false;
            // Both views move 12 degrees per second. For example, going from 100 to 140 takes
            // about 3.3 seconds, and the loop ends only when both views have arrived and the delay
            // is released.
            m_oRolerCamera.fieldOfView = m_oRolerCamera.fieldOfView - 12 * Time.deltaTime;
            if (m_oRolerCamera.fieldOfView <= ROLER_CAMERA_VIEW)
            {
                m_oRolerCamera.fieldOfView = ROLER_CAMERA_VIEW;
                bEndDecreaseRolerCamera = true;
            }

            bool bEndIncreaseMainCamera = false;
            m_oMainCamera.fieldOfView = m_oMainCamera.fieldOfView + 12 * Time.deltaTime;
            if (m_oMainCamera.fieldOfView >= MAIN_CAMERA_SLIDE_VIEW)
            {
				m_oMainCamera.fieldOfView = MAIN_CAMERA_SLIDE_VIEW;
                bEndIncreaseMainCamera = true;
            }

            if (bEndDecreaseRolerCamera && bEndIncreaseMainCamera && m_bDelayEnd)
                break;
			
			yield return null;
		}
	
		yield return null;
	}

	/// <summary>
	/// Pauses following for 3 seconds. NormalSlideFollow honours the pause only while the game
	/// state is not running.
	/// </summary>
	private void DelayTimeSetFollowFlag()
	{
		m_bFollow = false;
		
		Invoke("ResetFollowFlag", 3f);
	}

	private void ResetFollowFlag()
	{
		m_bFollow = true;
	}

	public void ResetCameraData() 
	{
		SetInitCameraData();
		
		DelayTimeSetFollowFlag();
	}
	
	/// <summary>
	/// Only the upper bound is clamped, at 0.8.
	/// </summary>
	private void SetBlurAmount(float amount)
	{
		m_oMotionBlur.blurAmount += amount;
        m_oMotionBlur.blurAmount = m_oMotionBlur.blurAmount > 0.8f ? 0.8f : m_oMotionBlur.blurAmount;
	}
	
	/// <summary>
	/// Does nothing on the small-phone configuration. Otherwise it shows the character camera,
	/// hides the player layer from the main camera and restarts the blur ramp from zero at the
	/// current time.
	/// </summary>
	public void EnableBlur()
	{
        if (CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
            return;

		m_oRolerCamera.enabled = true;  
		
		m_oMainCamera.cullingMask = ~(1 << (int)EuGameLayerDefine.GameLayer_Plyaer);  ////Everything 就是 -1
		
		m_oMotionBlur.enabled = true;
		m_bActiveBlurFlag = true;
		m_oMotionBlur.blurAmount = 0;
		m_fBeginBlurTime = Time.time;
		Debug.Log("[game] motion blur on");
	}

	public void DisableBlur()
	{
        if (CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
            return;

		// Starts the fade in BlurEffect. The component is turned off by InactiveBlur one second
		// later.
		m_bDisappearBlur = true;
	
		m_fBeginBlurTime = Time.time;	
		if(m_bActiveBlurFlag) Debug.Log("[game] motion blur fades out");
		m_bActiveBlurFlag = false;
		
		Invoke("InactiveBlur", 1f);
	}
	
	private void InactiveBlur()
	{
		m_oMotionBlur.enabled = false;
		m_bDisappearBlur = false;
	}
	
	public void DisableLookRolerCamera()
	{
	}
	
	#region 19-18围栏的一些操作
	
	private float m_fCurRatio;
	private float m_fFromView;
	private float m_fToView;
	
	/// <summary>
	/// Ignored while following is paused. The character camera widens while following stops 0.1
	/// seconds later.
	/// </summary>
	public void ShiftCameraToRolerOutPipe()
	{
		if(!m_bFollow) return;
		
		StartCoroutine(IncreaseViewCoroutine());
		Invoke("StopFollow",0.1f);
	}
	
	private void StopFollow()
	{
		m_bFollow = false;
	}
	
	private IEnumerator IncreaseViewCoroutine()
	{
		while(true)
		{
			// Widens by one degree per frame, so the rate depends on frame rate, and stops after
			// passing MAIN_CAMERA_INIT_VIEW.
			m_oRolerCamera.fieldOfView++;
			if(m_oRolerCamera.fieldOfView > MAIN_CAMERA_INIT_VIEW)
				yield break;
			
			yield return null;
		}
	}
	
	public void FallInWaterPool()
	{
		m_oRolerCamera.enabled = false;
		// -1 sets every mask bit, so the main camera renders all layers, including the player,
		// once the character camera is off.
		m_oMainCamera.cullingMask = -1; 
	}
	
	public void ShiftCameraToNormal()
	{
		m_oRolerCamera.enabled = true;
		m_oRolerCamera.fieldOfView = ROLER_CAMERA_VIEW;
		m_oMainCamera.cullingMask = ~(1 << (int)EuGameLayerDefine.GameLayer_Plyaer);
	}
	
	#endregion
	
	#region 19-23围栏的一些操作
	
	/// <summary>
	/// Runs only while m_bShake is set. The range eases toward 0.035, so a strong start of 0.3 or
	/// 0.5 settles into a light tremor. The same random offset is applied to all three axes, so the
	/// shake moves along one diagonal.
	/// </summary>
	private void CameraShake()
	{
		if(m_bShake)
		{
			m_fShakeRange = Mathf.Lerp(m_fShakeRange,0.035f,Time.deltaTime);
			
			float fShakeOff = Random.Range(-m_fShakeRange,m_fShakeRange);
			transform.position += new Vector3(fShakeOff,fShakeOff,fShakeOff);
		}
	}
	
	/// <summary>
	/// Ignored in first person; EndShake is ignored there too, while OrganShake is not.
	/// </summary>
	public void BeginShake()
	{
        if (g_bFirstPersonFollow)
            return;

		m_fShakeRange = 0.3f;

		m_bShake = true;
		Debug.Log("[game] camera shakes");
	}
	
	public void OrganShake()
	{
        m_fShakeRange = 0.5f;
		
		m_bShake = true;
	}
	
	public void EndShake()
	{
        if (g_bFirstPersonFollow)
            return;

		if(m_bShake) Debug.Log("[game] camera shake ends");
	    m_bShake = false;
	}

	#endregion
	
	/// <summary>
	/// Targets 7 degrees above the slide view, for example 147 normally or 107 on small phones.
	/// </summary>
	public void AccCameraEffect()
	{
		SetChangeCameraViewCoroutineData(MAIN_CAMERA_SLIDE_VIEW+7);
	}
	
	public void SlowCameraEffect()
	{
		SetChangeCameraViewCoroutineData(MAIN_CAMERA_SLIDE_VIEW - 7);
	}
	
	public void CameraEffectToNormal()
	{
		SetChangeCameraViewCoroutineData(MAIN_CAMERA_SLIDE_VIEW);
	}
	
	
	/// <summary>
	/// The start view, target and ratio are fields, so a new call resets them for any
	/// ChangeCameraView coroutine still running.
	/// </summary>
	private void SetChangeCameraViewCoroutineData(int toView)
	{
		m_fCurRatio = 0f;
		m_fFromView = m_oMainCamera.fieldOfView;
		m_fToView = toView;
		Debug.Log("[game] field of view " + m_fFromView + " to " + toView);
		
		StartCoroutine(ChangeCameraView());
	}
	
	private IEnumerator ChangeCameraView()
	{
		while(true)
		{
			// Ten steps of 0.1 make the change linear over about ten frames; the eleventh step
			// snaps to the exact target.
			m_fCurRatio += 0.1f;
			if(m_fCurRatio > 1f)
			{
				m_oMainCamera.fieldOfView = m_fToView;
				yield break;
			}
			
			m_oMainCamera.fieldOfView = m_fFromView*(1-m_fCurRatio) + m_fToView*m_fCurRatio; 
			
			yield return null;
		}
	}

    /// <summary>
    /// Before the game starts in VR, the 3D UI camera follows only the gyro's pitch; yaw and roll
    /// are zeroed.
    /// </summary>
    private void WaitTriggerStart()
    {
        if (m_bSupportGyro && trsUICamera3D != null)
        {
            Quaternion gyroRotation = GetGyroRotation();
            Vector3 euler = gyroRotation.eulerAngles;
            euler.y = 0;
            euler.z = 0;

            trsUICamera3D.eulerAngles = euler;
        }
    }

    private void EnableGyro()
    {
        m_bSupportGyro = SystemInfo.supportsGyroscope;

        if (m_bSupportGyro)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
        }
    }

    /// <summary>
    /// Inserts a new parent between the camera and its old parent, rotated by the current gyro
    /// attitude. The camera keeps only its local yaw, so the gyro then drives it by rotating the
    /// parent.
    /// </summary>
    private void AddCameraParent(Transform trsCamera, ref GameObject newParent)
    {
        Transform oldParent = trsCamera.parent;
        newParent = new GameObject(trsCamera.name + "parent");

        newParent.transform.position = Vector3.zero;
        newParent.transform.rotation = GetGyroRotation();

        trsCamera.parent = newParent.transform;
        newParent.transform.parent = oldParent;

        trsCamera.localEulerAngles = new Vector3(0, trsCamera.localEulerAngles.y, 0);
    }

    /// <summary>
    /// Keeps the camera 0.8 units along the character's up axis. With a gyro, the parent follows
    /// the device and the 3D UI camera copies the result. Without one, the camera simply faces the
    /// character's forward.
    /// </summary>
    private void VRNormalFollow()
    {
        if (m_bVRMoveFollow)
            transform.position = m_oPlayer.m_trsfrmRoler.position + m_oPlayer.m_trsfrmRoler.up * 0.8f;

        if (m_bSupportGyro)
        {
            mainCameraNewParent.transform.rotation = GetGyroRotation();

            if (trsUICamera3D != null)
                trsUICamera3D.rotation = transform.rotation;
        }
        else
            transform.forward = m_oPlayer.m_trsfrmRoler.forward;    
    }

    /// <summary>
    /// Also rotates the gyro parent in Update, so it is already set before LateUpdate runs
    /// VRNormalFollow.
    /// </summary>
    void Update()
    {
        if (mainCameraNewParent)
        {
            mainCameraNewParent.transform.rotation = GetGyroRotation();
        }
    }

    private Quaternion GetGyroRotation()
    {
        if (m_bSupportGyro)
        {
            // Negating z and w converts the device attitude to Unity's left-handed frame. The
            // 90-degree pitch then maps a phone held upright to a level view.
            Quaternion result = Input.gyro.attitude * Quaternion.identity;
            result = new Quaternion(result.x, result.y, -result.z, -result.w);

            if (m_bCompletedgyroOff)
                return Quaternion.Euler(90f, m_gyroRotationOff.eulerAngles.y, 0) * result;
            else
                return Quaternion.Euler(90f, 0, 0) * result;
        }
        else
            return Quaternion.identity;
    }

    /// <summary>
    /// Measures the device's current heading and stores the yaw that turns it into the character's
    /// heading, so looking straight ahead in the room faces the track. The flag is set before
    /// AddCameraParent so the new parent's first rotation already includes this offset.
    /// </summary>
    private void InitEulerOffFromReality()
    {
        Quaternion normalRotation = GetGyroRotation();
        normalRotation = Quaternion.Euler(0f, normalRotation.eulerAngles.y, 0f);

        Quaternion BRotation = Quaternion.Euler(0, m_oPlayer.m_trsfrmRoler.eulerAngles.y, 0);

        m_gyroRotationOff = Quaternion.Inverse(normalRotation) * BRotation;
        m_bCompletedgyroOff = true;

        transform.rotation = m_oPlayer.m_trsfrmRoler.localRotation;

        AddCameraParent(transform, ref mainCameraNewParent);
    }

    public void ClickStart()
    {
        m_dgFollow = FollowBeforeStart;
    }

    /// <summary>
    /// Orbits around a point four units above the character at 45 degrees per second until the
    /// flattened view is within one degree of world +Z, which takes at most about eight seconds. It
    /// then eases to a pose two units up and the tail offset behind.
    /// </summary>
    private void FollowBeforeStart()
    {
        if (m_bRotateAroundRoler)
        {
            transform.RotateAround(m_oPlayer.m_trsfrmRoler.position + Vector3.up * 4, Vector3.up, 45f * Time.deltaTime);
            Vector3 vtflatLook = transform.forward;
            vtflatLook.y = 0;
            float angleOff = Vector3.Angle(vtflatLook, Vector3.forward);
            if (angleOff < 1f)
            {
                m_bRotateAroundRoler = false;
            }
        }
        else
        {
            Vector3 vtfinalPos = m_oPlayer.m_trsfrmRoler.position + new Vector3(0, 2, 0);
            vtfinalPos -= m_oPlayer.m_trsfrmRoler.forward * m_fCurTailOff;

            transform.position = Vector3.Lerp(transform.position, vtfinalPos, 6f * Time.deltaTime);
        }

        // Keeps the tail offset at the normal value so the sliding follow begins from the
        // pre-start distance.
        m_fCurTailOff = m_fFollowTailOff;
    }

    /// <summary>
    /// Aligns the UI parent with the 3D UI camera and places it along the camera's forward at a
    /// distance taken from the parent's current local z.
    /// </summary>
    public void SetNextClickUIRotation(GameObject uiParent)
    {
        if (trsUICamera3D != null)
        {
            uiParent.transform.eulerAngles = trsUICamera3D.eulerAngles;
            uiParent.transform.localPosition = trsUICamera3D.position + trsUICamera3D.forward * uiParent.transform.localPosition.z;
        }
    }
}
