/*
 * Drives one player's slide through a small state machine. FixedUpdate runs the current State's
 * Execute, which calls back into Control for normal sliding, AITool for shark mode, AutoFly for
 * kinematic flight, FixedUpdateTrip or the QTE; it then applies left/right steering unless shark
 * or auto-fly is active. Control reads the slope from m_vtStandForward, which GetCurStandDir
 * blends from GameMgr, and picks uphill, flat or downhill handling; each pushes along a power
 * direction while under an eased speed limit and brakes otherwise. Limits come from SlideData
 * through InitSpeedData and are shifted by SpeedUp and SpeedDown. InitData must set a current
 * state before ChangeState or FixedUpdate runs.
 */
using System;
using UnityEngine;

public class ControlSlide
{
	private Player m_oPlayer;

	private Transform m_trsfrmRoler;

	private Rigidbody rigidbody;

	public bool bCheckAngle;

	public int iCurPosPipeLayer;

	public int iCurPosPipeIndex;

	public int iCurPosPipeId;

	private Vector3 vtRigidbodyVelocityDir;

	/// <summary>
	/// Pipe direction at the player's position, blended step by step in GetCurStandDir; Control
	/// uses it for facing, slope detection and braking.
	/// </summary>
	private Vector3 m_vtStandForward;

	private Vector3 vtStandRight;

	private Vector3 vtTargetPos;

	private Vector3 vtVelocity;

	private Quaternion wantedRot;

	private bool m_bLeft;

	private bool m_bRight;

	public EuSlideStateWithPipe m_euStateWithPipe;

	public float m_fSpeed;

	private float fSharkSpeed;

	public EuCameraFollowState m_euFollowState;

	public EuRotateState m_euRotateState;

	private EuDirection m_euToDirection;

	private Vector3 vtPowerDir;

	private float fOffSpeed;

	/// <summary>
	/// Start time of the current speed ramp; it is reset on slope changes and on every step spent
	/// off the pipe.
	/// </summary>
	private float fTime;

	private bool bUp;

	private bool bDown;

	private EuSpeedAdjust m_euSpeedAdjust;

	private int m_iMaxSpeed;

	private int m_iNormalSpeed;

	private int m_iMinSpeed;

	/// <summary>
	/// Speed cap that the slope handlers ease toward the min, normal or max speed instead of
	/// jumping to it.
	/// </summary>
	private float fCurSpeedLimit;

	private float fPower;

	private float m_fRotateFactor;

	private State m_oCurrentState;

	public bool bToEndLine;

	public SlideData m_oSlideSpeed;

	public CQTE m_oQTE;

	/// <summary>
	/// While true, the next Control call only applies the starting impulse and then clears the
	/// flag.
	/// </summary>
	private bool bInitForce = true;

	private bool m_bTripState;

	/// <summary>
	/// Ramp rate for FunSpeed, in offset speed gained per second.
	/// </summary>
	private int iFunKey = 2;

	public bool InitForce
	{
		get
		{
			return bInitForce;
		}
		set
		{
			bInitForce = value;
		}
	}

	public Vector3 StandForward
	{
		get
		{
			return m_vtStandForward;
		}
	}

	public Vector3 StandRight
	{
		get
		{
			return vtStandRight;
		}
	}

	public bool Left
	{
		get
		{
			return m_bLeft;
		}
		set
		{
			m_bLeft = value;
		}
	}

	public bool Right
	{
		get
		{
			return m_bRight;
		}
		set
		{
			m_bRight = value;
		}
	}

	public int MaxSpeed
	{
		get
		{
			return m_iMaxSpeed;
		}
		set
		{
			m_iMaxSpeed = value;
		}
	}

	public float RotateBuff
	{
		get
		{
			return m_fRotateFactor;
		}
		set
		{
			m_fRotateFactor = value;
		}
	}

	public bool TripState
	{
		get
		{
			return m_bTripState;
		}
		set
		{
			m_bTripState = value;
		}
	}

	public ControlSlide(Player player, SlideData slideData)
	{
		m_oPlayer = player;
		m_trsfrmRoler = player.transform;
		rigidbody = player.rigidbody;
		m_oSlideSpeed = slideData;
		iCurPosPipeLayer = 0;
		iCurPosPipeIndex = 0;
		m_euStateWithPipe = EuSlideStateWithPipe.enum_slide_state_touch;
		m_euToDirection = EuDirection.enum_direction_normal;
		InitData();
	}

	public void ResetRolerData(SlideData slideData)
	{
		m_oSlideSpeed.ResetData(slideData);
		InitSpeedData();
	}

	/// <summary>
	/// Exit runs on the old state before Enter on the new one, so m_oCurrentState must already be
	/// set; InitData sets it to NormalState without calling Enter.
	/// </summary>
	public void ChangeState(State newState)
	{
		m_oCurrentState.Exit(this);
		m_oCurrentState = newState;
		m_oCurrentState.Enter(this);
	}

	public void FixedUpdateQTE()
	{
		if (m_oQTE != null)
		{
			m_oQTE.FixedUpdateQTE();
		}
	}

	public void UpdateQTE()
	{
		if (m_oQTE != null)
		{
			m_oQTE.UpdateQTE();
		}
	}

	public bool QTEOperate()
	{
		if (m_oQTE != null)
		{
			return m_oQTE.QTEOperate();
		}
		return false;
	}

	public void QTEBegin()
	{
		if (m_oQTE != null)
		{
			m_oQTE.QTEBegin();
		}
	}

	public void QTEReady(Transform trsParent)
	{
		NewJumpQTE newJumpQTE = m_oQTE as NewJumpQTE;
		if (newJumpQTE != null)
		{
			newJumpQTE.InitPosSet(trsParent);
		}
	}

	public void ActiveOffFlag()
	{
	}

	public void SetQTEPointIndex(int index)
	{
	}

	/// <summary>
	/// Steering is applied after the state's step. It is skipped during shark or auto-fly because
	/// those modes set direction themselves.
	/// </summary>
	public void FixedUpdate()
	{
		m_oCurrentState.Execute(this);
		if (m_oPlayer.m_oToolMgr.m_bSharkActive || m_oPlayer.m_oToolMgr.m_bActiveAutoFly)
		{
			return;
		}
		// A negative fReverseTime means normal controls; otherwise the left and right inputs are
		// swapped.
		if (m_oPlayer.m_oToolMgr.fReverseTime < 0f)
		{
			if (m_bLeft)
			{
				LeftRotate();
			}
			else if (m_bRight)
			{
				RightRotate();
			}
		}
		else if (m_bRight)
		{
			LeftRotate();
		}
		else if (m_bLeft)
		{
			RightRotate();
		}
	}

	/// <summary>
	/// Adds the pipe direction to the previous forward and normalizes the sum, so direction changes
	/// are smoothed: forward (0,0,1) plus pipe (1,0,0) gives about (0.707,0,0.707). It also
	/// refreshes vtStandRight through the out argument.
	/// </summary>
	public void GetCurStandDir()
	{
		if (m_oPlayer.m_oToolMgr.fSharkTime < 0f || m_oPlayer.m_oToolMgr.fAutoFlyTime < 0f)
		{
			m_vtStandForward += GameMgr.Instance.GetCurStandDir(iCurPosPipeIndex, iCurPosPipeLayer, out vtStandRight);
			m_vtStandForward.Normalize();
		}
	}

	/// <summary>
	/// Each call returns early on a pending angle check or on the starting impulse, so those steps
	/// take a whole physics step each before normal sliding resumes.
	/// </summary>
	public void Control()
	{
		if (bCheckAngle)
		{
			bCheckAngle = false;
			m_oPlayer.SharkStateToPhysicState();
			return;
		}
		if (bInitForce)
		{
			rigidbody.AddForce(m_trsfrmRoler.forward * m_oSlideSpeed.iInitAcceleration, ForceMode.Impulse);
			bInitForce = false;
			return;
		}
		if (m_vtStandForward != Vector3.zero)
		{
			RaycastHit hitInfo;
			// Casts from one unit above the player straight down its own up axis for up to 4
			// units; a pipe hit uses the surface normal as the up vector, otherwise world up is
			// used.
			Quaternion quaternion = (Physics.Raycast(m_trsfrmRoler.position + m_trsfrmRoler.up, -m_trsfrmRoler.up, out hitInfo, 4f, CommonData.layerMaskPipeBody) ? Quaternion.LookRotation(m_vtStandForward, hitInfo.normal) : Quaternion.LookRotation(m_vtStandForward, Vector3.up));
			m_trsfrmRoler.rotation = Quaternion.Lerp(m_trsfrmRoler.rotation, quaternion, 2.5f * Time.deltaTime);
		}
		else
		{
			AdjustForwardDirection(m_vtStandForward, 4f);
		}
		m_fSpeed = rigidbody.velocity.magnitude;
		if (m_euStateWithPipe == EuSlideStateWithPipe.enum_slide_state_touch || m_oPlayer.m_euSlideState == EuSlideState.eu_qte_slide)
		{
			vtRigidbodyVelocityDir = rigidbody.velocity.normalized;
			// The push direction mixes the pipe direction, the current motion and the player's
			// down axis, so the force follows the pipe and presses into its surface.
			vtPowerDir = m_vtStandForward + vtRigidbodyVelocityDir + -m_trsfrmRoler.up;
			vtPowerDir = vtPowerDir.normalized;
			// Overwritten with the pipe direction so that the braking branches push back along the
			// pipe rather than against the actual velocity.
			vtRigidbodyVelocityDir = m_vtStandForward;
			SlideStateLogicDeal();
			// During a QTE slide the downhill handling is always used, whatever slope was
			// detected.
			if (m_oPlayer.m_euSlideState == EuSlideState.eu_qte_slide)
			{
				m_euToDirection = EuDirection.enum_direction_down;
			}
			switch (m_euToDirection)
			{
			case EuDirection.enum_direction_normal:
				ToNormal();
				break;
			case EuDirection.enum_direction_up:
				ToUp();
				break;
			case EuDirection.enum_direction_down:
				ToDown();
				break;
			}
		}
		else
		{
			// Resetting the ramp start while airborne makes any speed ramp begin near zero again
			// once contact returns.
			fTime = Time.time;
		}
		// This local-space acceleration (iDownAcceleration on the up axis, 5 forward) is applied
		// every step, whether or not the player touches the pipe.
		rigidbody.AddRelativeForce(new Vector3(0f, m_oSlideSpeed.iDownAcceleration, 5f), ForceMode.Acceleration);
		if (iCurPosPipeId == 23)
		{
			rigidbody.AddRelativeForce(new Vector3(0f, 0f, 15f), ForceMode.Acceleration);
		}
		if (m_oPlayer.m_oToolMgr.fSpeedUpTime > 0f)
		{
			m_euFollowState = EuCameraFollowState.enum_camera_speedup;
		}
	}

	private void SlideStateLogicDeal()
	{
		// Angle from world up to the pipe direction: below 89° the pipe climbs, above 95° it
		// descends, and the 89–95° band counts as flat. A level pipe gives 90°, so normal.
		float fAngle = Vector3.Angle(Vector3.up, m_vtStandForward);
		if (fAngle < 89f)
		{
			m_euToDirection = EuDirection.enum_direction_up;
			m_euFollowState = EuCameraFollowState.enum_camera_speeddown;
		}
		else if (fAngle > 95f)
		{
			m_euToDirection = EuDirection.enum_direction_down;
			m_euFollowState = EuCameraFollowState.enum_camera_speedup;
		}
		else
		{
			m_euToDirection = EuDirection.enum_direction_normal;
			m_euFollowState = EuCameraFollowState.enum_camera_normal;
		}
	}

	private void AdjustForwardDirection(Vector3 forward, float factor)
	{
		m_trsfrmRoler.forward = Vector3.Lerp(m_trsfrmRoler.forward, forward, factor * Time.deltaTime);
	}

	/// <summary>
	/// The first uphill step starts a new ramp. Below the eased limit the player is pushed with
	/// fPower plus the ramp, otherwise it is braked with fPower.
	/// </summary>
	private void ToUp()
	{
		if (!bUp)
		{
			fTime = Time.time;
			bUp = true;
			fOffSpeed = 0f;
			Debug.Log("[game] uphill: the speed eases to " + m_iMinSpeed);
		}
		LerpCurSpeedLimit(m_iMinSpeed);
		if (m_fSpeed < fCurSpeedLimit)
		{
			fOffSpeed = FunSpeed(Time.time - fTime);
			SetRigidbodySpeed(vtPowerDir * (fPower + fOffSpeed));
		}
		else
		{
			SetRigidbodySpeed(vtRigidbodyVelocityDir * (0f - fPower));
		}
	}

	/// <summary>
	/// Leaving a slope selects the adjust mode: after uphill, speed is ramped back up; after
	/// downhill, it is braked back down. Each mode returns to plain handling once the limit is
	/// crossed.
	/// </summary>
	private void ToNormal()
	{
		if (bUp)
		{
			bUp = false;
			m_euSpeedAdjust = EuSpeedAdjust.enum_adjust_increase;
			fTime = Time.time;
			fOffSpeed = 0f;
		}
		if (bDown)
		{
			bDown = false;
			m_euSpeedAdjust = EuSpeedAdjust.enum_adjust_decrease;
			fTime = Time.time;
			fOffSpeed = 0f;
		}
		LerpCurSpeedLimit(m_iNormalSpeed);
		switch (m_euSpeedAdjust)
		{
		case EuSpeedAdjust.enum_adjust_normal:
			if (m_fSpeed < fCurSpeedLimit)
			{
				SetRigidbodySpeed(vtPowerDir * fPower);
			}
			else
			{
				SetRigidbodySpeed(vtRigidbodyVelocityDir * (0f - fPower));
			}
			break;
		// The ramped push continues until the speed reaches the limit; on that step the mode
		// switches to normal and the normal rule applies at once.
		case EuSpeedAdjust.enum_adjust_increase:
			if (m_fSpeed < fCurSpeedLimit)
			{
				fOffSpeed = FunSpeed(Time.time - fTime);
				SetRigidbodySpeed(vtPowerDir * (fPower + fOffSpeed));
				break;
			}
			m_euSpeedAdjust = EuSpeedAdjust.enum_adjust_normal;
			if (m_fSpeed < fCurSpeedLimit)
			{
				SetRigidbodySpeed(vtPowerDir * fPower);
			}
			else
			{
				SetRigidbodySpeed(vtRigidbodyVelocityDir * (0f - fPower));
			}
			break;
		// The braking force is fixed while the speed stays above the limit; once it is at or
		// below, plain normal handling takes over.
		case EuSpeedAdjust.enum_adjust_decrease:
			if (m_fSpeed > fCurSpeedLimit)
			{
				fOffSpeed = FunToNormal(Time.time - fTime);
				SetRigidbodySpeed(vtRigidbodyVelocityDir * (0f - fOffSpeed));
				break;
			}
			m_euSpeedAdjust = EuSpeedAdjust.enum_adjust_normal;
			if (m_fSpeed < fCurSpeedLimit)
			{
				SetRigidbodySpeed(vtPowerDir * fPower);
			}
			else
			{
				SetRigidbodySpeed(vtRigidbodyVelocityDir * (0f - fPower));
			}
			break;
		}
	}

	/// <summary>
	/// Linear ramp capped at 10: with iFunKey 2, t = 3 s gives 6, and from t = 5 s on it gives 10.
	/// </summary>
	private float FunSpeed(float t)
	{
		float fSpeedUp = t * iFunKey;
		if (fSpeedUp > 10f)
		{
			return 10f;
		}
		return fSpeedUp;
	}

	/// <summary>
	/// The result depends only on the slide data's max speed: an iMaxSpeed of 60 gives a braking
	/// acceleration of 3.
	/// </summary>
	private float FunToNormal(float t)
	{
		return m_oSlideSpeed.iMaxSpeed * 0.05f;
	}

	private void ToDown()
	{
		if (!bDown)
		{
			fTime = Time.time;
			fOffSpeed = 0f;
			bDown = true;
			Debug.Log("[game] downhill: the speed rises to " + m_iMaxSpeed);
		}
		LerpCurSpeedLimit(m_iMaxSpeed);
		// The speed is compared with m_iMaxSpeed itself, while fCurSpeedLimit still eases upward
		// so a later flat section starts from a raised limit.
		if (m_fSpeed < m_iMaxSpeed)
		{
			fOffSpeed = FunSpeed(Time.time - fTime);
			SetRigidbodySpeed(vtPowerDir * (fPower + fOffSpeed));
		}
		else
		{
			SetRigidbodySpeed(vtRigidbodyVelocityDir * (0f - fPower));
		}
	}

	/// <summary>
	/// Moves a fraction 2·deltaTime of the remaining gap: limit 40, target 60 and deltaTime 0.02
	/// give 40.8.
	/// </summary>
	private void LerpCurSpeedLimit(int to)
	{
		fCurSpeedLimit = Mathf.Lerp(fCurSpeedLimit, to, 2f * Time.deltaTime);
	}

	/// <summary>
	/// Target setup runs once per shark activation: the flag is cleared after the first target is
	/// chosen, and if the current pipe has no further point, the next pipe's data is loaded first.
	/// </summary>
	public void AITool()
	{
		if (m_oPlayer.m_oToolMgr.m_bActiveAutoSlide)
		{
			m_oPlayer.UpdateSlidePipeInfo();
			GameMgr.Instance.ResetCurPipeSlidePointIndex(iCurPosPipeIndex, iCurPosPipeLayer);
			if (GameMgr.Instance.ExistNextPoint(iCurPosPipeIndex))
			{
				vtTargetPos = GameMgr.Instance.GetNextPoint(iCurPosPipeIndex, iCurPosPipeLayer, true);
			}
			else
			{
				m_oPlayer.UpdateRolerNextPipeData(m_vtStandForward);
				vtTargetPos = GameMgr.Instance.GetNextPoint(iCurPosPipeIndex, iCurPosPipeLayer, true);
			}
			m_oPlayer.m_oToolMgr.m_bActiveAutoSlide = false;
		}
		MoveToTarget();
		m_euFollowState = EuCameraFollowState.enum_camera_speedup;
	}

	/// <summary>
	/// Moves the transform directly, not by physics, so the body is made kinematic. Target setup
	/// runs once per activation, like AITool, through m_bInitAutoFlyData.
	/// </summary>
	public void AutoFly()
	{
		if (m_oPlayer.m_oToolMgr.m_bInitAutoFlyData)
		{
			m_oPlayer.UpdateSlidePipeInfo();
			GameMgr.Instance.ResetCurPipeSlidePointIndex(iCurPosPipeIndex, iCurPosPipeLayer);
			if (GameMgr.Instance.ExistNextPoint(iCurPosPipeIndex))
			{
				vtTargetPos = GameMgr.Instance.GetNextPoint(iCurPosPipeIndex, iCurPosPipeLayer, false);
			}
			else
			{
				m_oPlayer.UpdateRolerNextPipeData(m_vtStandForward);
				vtTargetPos = GameMgr.Instance.GetNextPoint(iCurPosPipeIndex, iCurPosPipeLayer, false);
			}
			m_oPlayer.m_oToolMgr.m_bInitAutoFlyData = false;
		}
		if (!rigidbody.isKinematic)
		{
			rigidbody.isKinematic = true;
		}
		if (Vector3.Distance(m_trsfrmRoler.position, vtTargetPos) < 4f)
		{
			UpdateTargetPoint(false);
		}
		Vector3 toTarget = vtTargetPos - m_trsfrmRoler.position;
		// A target behind the player is skipped and the player keeps moving straight ahead for
		// this step at its current speed.
		if (Vector3.Dot(m_trsfrmRoler.forward, toTarget.normalized) < 0f)
		{
			UpdateTargetPoint(false);
			m_oPlayer.transform.position += m_oPlayer.transform.forward * Time.deltaTime * m_fSpeed;
		}
		else
		{
			wantedRot = Quaternion.LookRotation(toTarget);
			m_trsfrmRoler.rotation = Quaternion.Slerp(m_trsfrmRoler.rotation, wantedRot, 10f * Time.deltaTime);
			// Adding the raw offset to the target lets it dominate the small forward term, so
			// after normalizing the direction points mostly at the target.
			vtVelocity += toTarget;
			vtVelocity += m_trsfrmRoler.forward.normalized * Time.deltaTime;
			vtVelocity.Normalize();
			// Speed eases toward 100 while fAutoFlyTime is above 1, and toward the normal speed
			// otherwise.
			if (m_oPlayer.m_oToolMgr.fAutoFlyTime > 1f)
			{
				m_fSpeed = Mathf.Lerp(m_fSpeed, 100f, 6f * Time.deltaTime);
			}
			else
			{
				m_fSpeed = Mathf.Lerp(m_fSpeed, m_iNormalSpeed, 4f * Time.deltaTime);
			}
			m_trsfrmRoler.position += vtVelocity * Time.deltaTime * m_fSpeed;
			m_euFollowState = EuCameraFollowState.enum_camera_speedup;
		}
	}

	/// <summary>
	/// If the current pipe has another point it becomes the target. Otherwise, at the end line,
	/// fSharkTime is set to -1. In every other case the next pipe's data is loaded and the target
	/// stays unchanged until a later call.
	/// </summary>
	private void UpdateTargetPoint(bool bshark)
	{
		if (GameMgr.Instance.ExistNextPoint(iCurPosPipeIndex))
		{
			vtTargetPos = GameMgr.Instance.GetNextPoint(iCurPosPipeIndex, iCurPosPipeLayer, bshark);
			return;
		}
		if (bToEndLine)
		{
			m_oPlayer.m_oToolMgr.fSharkTime = -1f;
			return;
		}
		m_oPlayer.UpdateRolerNextPipeData(m_trsfrmRoler.forward);
	}

	/// <summary>
	/// Physics counterpart of AutoFly: it steers the rigidbody's rotation and velocity toward the
	/// target instead of moving the transform.
	/// </summary>
	private void MoveToTarget()
	{
		m_fSpeed = rigidbody.velocity.magnitude;
		if (Vector3.Distance(m_trsfrmRoler.position, vtTargetPos) < 4f)
		{
			UpdateTargetPoint(true);
		}
		Vector3 toTarget = vtTargetPos - m_trsfrmRoler.position;
		if (Vector3.Dot(m_trsfrmRoler.forward, toTarget.normalized) < 0f)
		{
			UpdateTargetPoint(true);
			// When the target is behind, velocity eases toward the pipe direction at the
			// fSharkSpeed left from an earlier step.
			rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, m_vtStandForward * fSharkSpeed, 8f * Time.deltaTime);
			return;
		}
		wantedRot = Quaternion.LookRotation(toTarget);
		rigidbody.rotation = Quaternion.Lerp(rigidbody.rotation, wantedRot, 7f * Time.deltaTime);
		vtVelocity += toTarget;
		vtVelocity += rigidbody.velocity.normalized * Time.deltaTime;
		vtVelocity += m_trsfrmRoler.forward.normalized * Time.deltaTime;
		vtVelocity.Normalize();
		if (m_oPlayer.m_oToolMgr.fSharkTime > 1f)
		{
			fSharkSpeed = Mathf.Lerp(m_fSpeed, 55f, 6f * Time.deltaTime);
		}
		else
		{
			fSharkSpeed = Mathf.Lerp(m_fSpeed, m_iNormalSpeed, 4f * Time.deltaTime);
		}
		// The target speed eases from the current speed toward 55 while fSharkTime is above 1,
		// else toward the normal speed; velocity is only written when the body is not kinematic.
		if (!rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, vtVelocity * fSharkSpeed, 8f * Time.deltaTime);
		}
	}

	/// <summary>
	/// Called from the constructor, so a state exists before the first ChangeState or FixedUpdate;
	/// it also drops any QTE and clears the trip flag.
	/// </summary>
	public void InitData()
	{
		m_oCurrentState = new NormalState();
		InitControlData();
		InitSpeedData();
		TripState = false;
		m_oQTE = null;
	}

	public void SetCurSlideVelocityDir()
	{
		vtVelocity = m_oPlayer.transform.forward;
	}

	private void InitControlData()
	{
		m_bLeft = false;
		m_bRight = false;
		bInitForce = true;
		m_euFollowState = EuCameraFollowState.enum_camera_normal;
		m_euStateWithPipe = EuSlideStateWithPipe.enum_slide_state_touch;
	}

	/// <summary>
	/// Copies the base limits from the slide data and restarts the eased cap at the normal speed.
	/// </summary>
	public void InitSpeedData()
	{
		m_iMaxSpeed = m_oSlideSpeed.iMaxSpeed;
		m_iNormalSpeed = m_oSlideSpeed.iNormalSpeed;
		m_iMinSpeed = m_oSlideSpeed.iMinSpeed;
		fPower = m_oSlideSpeed.iRunAcceleration;
		fCurSpeedLimit = m_iNormalSpeed;
	}

	/// <summary>
	/// Resets to the base values before subtracting 10, so repeated calls don't stack and any
	/// earlier SpeedUp is discarded: a base max of 60 becomes 50 however often this is called.
	/// </summary>
	public void SpeedDown()
	{
		InitSpeedData();
		m_iMaxSpeed += -10;
		m_iMaxSpeed = SlideData.ClampMaxSpeed(m_iMaxSpeed);
		m_iNormalSpeed += -10;
		m_iNormalSpeed = SlideData.ClampNormalSpeed(m_iNormalSpeed);
		m_iMinSpeed += -10;
		m_iMinSpeed = SlideData.ClampMinSpeed(m_iMinSpeed);
		m_euFollowState = EuCameraFollowState.enum_camera_speeddown;
	}

	/// <summary>
	/// Adds 10 to the current limits without a reset, so calls stack within the SlideData clamps:
	/// two calls raise a max of 60 to 80 if the clamp allows it.
	/// </summary>
	public void SpeedUp()
	{
		m_euFollowState = EuCameraFollowState.enum_camera_speedup;
		m_iMaxSpeed += 10;
		m_iMaxSpeed = SlideData.ClampMaxSpeed(m_iMaxSpeed);
		m_iNormalSpeed += 10;
		m_iNormalSpeed = SlideData.ClampNormalSpeed(m_iNormalSpeed);
		m_iMinSpeed += 10;
		m_iMinSpeed = SlideData.ClampMinSpeed(m_iMinSpeed);
	}

	public void QTEReadyData(Vector3 forceDir, Vector3 up, Vector3 pos, Vector3 flyTargetPos)
	{
		if (m_oQTE != null)
		{
			m_oQTE.QTEReadyData(forceDir, up, pos, flyTargetPos);
		}
	}

	/// <summary>
	/// Adds a mass-independent acceleration and does not set the velocity directly.
	/// </summary>
	public void SetRigidbodySpeed(Vector3 force)
	{
		rigidbody.AddForce(force, ForceMode.Acceleration);
	}

	public void LeftRotate()
	{
		Rotate(0f - m_fRotateFactor);
	}

	public void RightRotate()
	{
		Rotate(m_fRotateFactor);
	}

	/// <summary>
	/// An instant sideways velocity change along the pipe's right axis, with the sign choosing the
	/// side; it does nothing while tripping.
	/// </summary>
	private void Rotate(float horizonal)
	{
		if (!m_bTripState)
		{
			rigidbody.AddForce(vtStandRight.normalized * horizonal, ForceMode.VelocityChange);
		}
	}

	/// <summary>
	/// Casts 20 units straight down in world space. bInLeftSide is true when the surface normal
	/// lies within 90° of the pipe's right axis. A miss returns 0, which matches a perfectly
	/// aligned hit.
	/// </summary>
	public float GetAngleCurNormalWithUp(out bool bInLeftSide)
	{
		bInLeftSide = false;
		RaycastHit hitInfo;
		if (Physics.Raycast(m_trsfrmRoler.position, -Vector3.up, out hitInfo, 20f, CommonData.layerMaskPipeBody))
		{
			if (Vector3.Angle(vtStandRight.normalized, hitInfo.normal) < 90f)
			{
				bInLeftSide = true;
			}
			return Vector3.Angle(hitInfo.normal, m_trsfrmRoler.up);
		}
		return 0f;
	}

	/// <summary>
	/// m_fSpeed becomes the signed speed along the player's forward, so it is negative when the
	/// player moves backward.
	/// </summary>
	public void FixedUpdateTrip()
	{
		m_fSpeed = Vector3.Dot(rigidbody.velocity, m_trsfrmRoler.forward);
		if (!rigidbody.isKinematic)
		{
			if (Vector3.Dot(rigidbody.velocity.normalized, StandForward) > 0f && m_fSpeed > 0f)
			{
				// Brakes three times harder than the forward speed: a speed of 10 gives an
				// acceleration of 30 against the pipe direction. A local downward acceleration
				// equal to iMaxSpeed follows.
				SetRigidbodySpeed(StandForward * (0f - m_fSpeed) * 3f);
			}
			rigidbody.AddRelativeForce(new Vector3(0f, -m_oSlideSpeed.iMaxSpeed, 0f), ForceMode.Acceleration);
		}
	}
}
