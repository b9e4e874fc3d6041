/*
 * Drives a spiked ball that drops onto the pipe and rolls ahead under its own physics. Trigger
 * hands the ball to physics, shakes the camera and starts audio. Ground contact starts the roll,
 * during which FixedUpdate keeps pushing it forward and down while Update spins the meshes and
 * watches the time since the last ground contact change. The ball ends when it slows below 10,
 * hits layer 15 or runs too long; it then hides its parent until Reset returns it to a kinematic
 * start state.
 */
using UnityEngine;

public class ObsBall : MonoBehaviour
{
	private const float DURATION_TIME = 1000.0f;
	
	private GameObject m_objThorn;
	private GameObject m_objBall;
	
	private Rigidbody m_rigidbody;
	
	private bool m_bReadyAddForce = false;
	private bool m_bRunOnPipe = false;

	/// <summary>
	/// Time of the last contact change with the ground layer; Update measures the roll against it.
	/// </summary>
	private float m_fLeavePipeTime = DURATION_TIME;
	private CameraFollow m_oCameraFollow;
	// 下落特效
	private GameObject m_objParticle;
	
	private Player m_oPlayer;

	/// <summary>
	/// Set by EndSelf so that Update stops; only Reset clears it.
	/// </summary>
	private bool m_bDelayInactive = false;

    private float fLastSpeed = 0.0f;
 
	void Awake( )
	{		
		m_rigidbody = rigidbody;	
		InActiveRun();

		m_objThorn = transform.FindChild("thorn_mesh").gameObject;
		m_objBall = transform.FindChild("qiu_mesh").gameObject;

		// The smoke effect is skipped on the small-phone configuration, leaving m_objParticle
		// null, which each use checks.
		if( CGameDataMgr.g_euPhoneConfig != EuPhoneConfiguration.eu_config_smallphone )
        {
            m_objParticle = Instantiate(PrefabMgr.GetInstance().m_SmokeEffect) as GameObject;
            m_objParticle.transform.parent = transform;
            m_objParticle.transform.localPosition = new Vector3( 0.0f, -2.5f, 0.0f );
        }

		m_oPlayer = Player.GetInstance();
	}

    void OnEnable()
    {
        PrefabMgr poPrefabMgr = PrefabMgr.GetInstance();
        Texture txBall = poPrefabMgr.m_textureBall_1;

        // Scenes not listed keep m_textureBall_1.
        switch (GameMgr.g_euSceneType)
        {
            case EuSceneType.eu_scene_forest:
                txBall = poPrefabMgr.m_textureBall_2;
                break;

            case EuSceneType.eu_scene_desert:
                txBall = poPrefabMgr.m_textureBall_3;
                break;
            case EuSceneType.eu_scene_glacier_jokul:
                txBall = poPrefabMgr.m_textureBall_4;
                break;
        }

        m_objThorn.renderer.material.mainTexture = txBall;
    }
	
	void Start()
	{
		m_oCameraFollow = CameraFollow.GetInstance();
	}
	
	void Update()
	{
		if( m_bDelayInactive )
		{
			return;
		}
		
		if( m_bRunOnPipe )
		{
			float fRotVel = Time.deltaTime * 120.0f;
			m_objThorn.transform.Rotate( transform.right, fRotVel, Space.Self );
			m_objBall.transform.Rotate( transform.right, fRotVel, Space.Self );
		}

		float fLeaveTime = Time.time - m_fLeavePipeTime;

		// Eight seconds after the last ground contact change, a running ball is ended; after one
		// second only the loop audio stops.
		if( fLeaveTime > 8.0f )
		{
			if( m_bRunOnPipe )
			{
				EndSelf();
			}
		}
		else if( fLeaveTime > 1.0f && m_bRunOnPipe )
		{
			EndAudio();
		}
	}
	
	private void EndSelf()
	{
		m_bDelayInactive = true;
		m_bRunOnPipe = false;
		
		EndAudio();

		m_oCameraFollow.EndShake();
		
		ActiveBall( false );
		ActiveParticle( false );

		// Hides the parent hierarchy; the ball stays in this state until Reset.
		transform.parent.gameObject.SetActiveRecursively( false );
	}

	void FixedUpdate()
    {
        if( m_bRunOnPipe )
        {
            float fCurSpeed = m_rigidbody.velocity.magnitude;
            // The ball ends when it is slowing and already under 10. fLastSpeed is -1 after a
            // trigger or landing, so the first step can never end it.
            if( fCurSpeed < fLastSpeed && fCurSpeed < 10.0f )
            {
                EndSelf();
                return;
            }
            fLastSpeed = fCurSpeed;

            // Below 70, a velocity change of 70 is added along the ball's own forward axis each
            // step, so a ball at 20 jumps to about 90.
            if ( fCurSpeed < 70.0f )
            {
                m_rigidbody.AddRelativeForce( 0, 0, 70, ForceMode.VelocityChange );
            }
		
		    m_rigidbody.AddForce( -Vector3.up * 2, ForceMode.Impulse );

            if( null != m_objParticle )
            {
                // Integer Random.Range excludes its maximum, so emission picks 20 to 39.
                m_objParticle.transform.particleSystem.emissionRate = Random.Range( 20, 40 );
            }
		}
    }
	
	void OnCollisionEnter( Collision other )
	{
		if( other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer )
		{
            Player poPlayer = Player.GetInstance();

            // A sliding rider is ended only when both shield timers are negative.
            if( poPlayer.m_euSlideState == EuSlideState.eu_slide )
            {
                if( poPlayer.m_oToolMgr.fShieldTime < 0.0f && poPlayer.m_oToolMgr.fReviveShieleTime < 0.0f )
                {
                    poPlayer.SetEndFlag( true );
			    }
            }
		}
		else if( other.gameObject.layer == 9 )// 地面
		{
			m_bRunOnPipe = true;
			
			fLastSpeed = -1.0f;
			// The forward impulse is given only on the first ground landing after Trigger.
			if( m_bReadyAddForce )
			{
				m_rigidbody.AddForce( transform.forward * 3, ForceMode.Impulse );
				m_bReadyAddForce = false;
			}
			
			m_fLeavePipeTime = Time.time;
		}
		else if( other.gameObject.layer == 15 )
		{
			if( m_bRunOnPipe )
			{
				EndSelf();
			}
		}
	}
	
	void OnCollisionExit( Collision other )
	{
		if( other.gameObject.layer == 9 )
		{
			m_fLeavePipeTime = Time.time;
		}
	}
	
	/// <summary>
	/// Public start: makes the ball visible and solid, hands it to physics, starts camera shake and
	/// audio, and drops it with a downward impulse of 50; the loop sound follows 0.1 s later.
	/// </summary>
	public void Trigger()
	{
		DelayTrigger();
		
		fLastSpeed = -1.0f;
		ActiveParticle( true );
	}

	private void ActiveParticle( bool bActive )
	{
		if( null != m_objParticle )
		{
			m_objParticle.SetActiveRecursively( bActive );
			m_objParticle.transform.particleSystem.renderer.enabled = bActive;
		}
	}
	
	private void ActiveBall( bool bActive )
	{
		m_objBall.renderer.enabled = bActive;
		m_objBall.collider.enabled = bActive;
	}
	
	// 恢复初始状态
	public void Reset()
	{
		if( m_rigidbody != null )
		{	
			m_rigidbody.useGravity = false;
			m_rigidbody.isKinematic = true;
		}
		
		m_fLeavePipeTime = DURATION_TIME;
		m_bReadyAddForce = false;
		
		m_bDelayInactive = false;
		m_bRunOnPipe = false;
		
		m_oCameraFollow.EndShake();
		
		ActiveParticle( false );
		
		// The ball snaps back to its parent's origin, hidden and kinematic, ready for another
		// Trigger.
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		ActiveBall( false );
		EndAudio();
	}
	
	private void DelayTrigger()
	{
		ActiveBall( true );
		ActiveParticle( true );
		
		m_rigidbody.useGravity = true;
		m_rigidbody.isKinematic = false;
		
		m_bReadyAddForce = true;
		
		if( m_oCameraFollow == null )
		{
			m_oCameraFollow = CameraFollow.GetInstance();
		}
		m_oCameraFollow.BeginShake();
		
		GameMgr.Instance.PlayAudio( EuAudioType.eu_pillar );

        m_rigidbody.AddForce(-Vector3.up * 50.0f, ForceMode.Impulse);
		
		Invoke("PlayPillarLoop",0.1f);
	}
	
	private void PlayPillarLoop()
	{
		GameMgr.Instance.PlayAudio( EuAudioType.eu_loop_pillar );
	}
	
	private void InActiveRun()
	{
		m_rigidbody.useGravity = false;
		m_rigidbody.isKinematic = true;
	}
	
	private void EndAudio()
	{
		GameMgr.Instance.StopAudio( EuAudioType.eu_loop_pillar );
	}
	
	void OnDisable()
	{
		EndAudio();
	}
}
