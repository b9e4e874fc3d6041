using UnityEngine;

/// <summary>
/// The ice organ hanging above the pipe (child "Ice" of an IceTrigger): the trigger starts its fall,
/// it drops onto the pipe in half a second and hits the player like any obstacle. On landing the
/// trigger's danger marker goes back to the pool.
/// </summary>
public class ObsIceOrgan : BaseObstacle
{
	private Vector3 m_vtInitLocalPos;
	private Vector3 m_vtBeginPos;
	private Vector3 m_vtEndPos;
	private float m_fBeginFallTime;
	private bool m_bFall = false;
	private IceTrigger m_oIceTrigger;

	void Awake()
	{
		m_vtInitLocalPos = transform.localPosition;
		m_oIceTrigger = transform.parent.GetComponent<IceTrigger>();
	}

	void OnEnable()
	{
		base.OnEnable();
		// A reused ice organ hangs at its start again.
		transform.localPosition = m_vtInitLocalPos;
		m_bFall = false;
	}

	public void OnBeginFall()
	{
		m_vtBeginPos = transform.position;
		m_vtEndPos = m_vtBeginPos;
		RaycastHit hitInfo;
		if( Physics.Raycast( m_vtBeginPos, -Vector3.up, out hitInfo, 50.0f, CommonData.layerMaskPipeBody ) )
		{
			m_vtEndPos = hitInfo.point;
		}
		m_fBeginFallTime = Time.time;
		m_bFall = true;
	}

	void Update()
	{
		base.Update();
		if( !m_bFall )
		{
			return;
		}
		// Knocked off before it landed: the marker goes back all the same.
		if( m_bCollideFly )
		{
			m_bFall = false;
			m_oIceTrigger.RecoverReveal();
			return;
		}
		// Falls with growing speed over 0.5 s.
		float t = ( Time.time - m_fBeginFallTime ) * 2.0f;
		if( t >= 1.0f )
		{
			t = 1.0f;
			m_bFall = false;
			m_oIceTrigger.RecoverReveal();
		}
		transform.position = m_vtBeginPos + ( m_vtEndPos - m_vtBeginPos ) * ( t * t );
	}

	void OnTriggerEnter( Collider other )
	{
		if( other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer )
		{
			DealCollision( other );
		}
	}

	protected override void Init()
	{
		m_objParent = gameObject;
		m_bCanCollideFly = true;
	}

	protected override void InactiveMyself()
	{
		gameObject.SetActiveRecursively( false );
	}
}
