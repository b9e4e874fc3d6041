/*
 * Coconut thrown onto the pipe in two Bezier stages. BeginDown places it at its start under the
 * parent, raycasts down for the landing point and starts a half-second fall. Update then bounces
 * it on an arc and, when that ends, reports to the parent's CoconutCast and plays a water splash.
 * ResetPos, registered with GameMgr, restores its start state.
 */
using UnityEngine;

public class ObsCoconut : BaseObstacle
{
	private const float BEZIER_UP_HEIGHT = 8.0f;
	
	// 初始位置
	private Vector3 vtCoconutInitLocalPos;
	// 世界位置
	private Vector3 vtCoconutInitWorldPos;
	// 落点位置
	private Vector3 vtCoconutEndWorldPos;
	
	private CoconutCast m_oCoconutCast;
	
	private bool bBeginCastCoconut = false;
	private bool bBounce = false;
	private Bezier m_oBezier;
	private float fBeginBezierTime;
	
	private GameObject m_objParticleSpray;
	
	void Awake()
	{
		vtCoconutInitLocalPos = transform.localPosition;
		m_oCoconutCast = transform.parent.GetComponent<CoconutCast>();
		
		// 水花特效
		m_objParticleSpray = Instantiate(PrefabMgr.GetInstance().m_SprayEffect) as GameObject;
		m_objParticleSpray.SetActiveRecursively(false);
		
		GameMgr.Instance.AddEventDelegate( ResetPos );
	}

	// 恢复初始状态
	public void ResetPos()
	{	
		transform.localPosition = vtCoconutInitLocalPos;

		bBeginCastCoconut = false;

		bBounce = false;
	}
	
	void Update()
	{
		base.Update();

		// While the coconut is knocked flying by the rider, the throw motion is skipped.
		if( m_bCollideFly )
		{
			return;
		}
	
		if( bBeginCastCoconut )
		{
			if( bBounce )
			{
				float deltaTime = Time.time - fBeginBezierTime;
				// Doubling makes the fall take half a second; once it ends, the rider's splash
				// object is placed at the landing spot.
				deltaTime *= 2.0f;
				transform.position = m_oBezier.GetPointAtTime( deltaTime );

				if( deltaTime > 1.0f )
				{
					Player.GetInstance().m_objSplash.transform.position = transform.position;
					Player.GetInstance().m_objSplash.SetActiveRecursively( true );
					
					// The bounce end lies 10 units from the landing point toward the parent's
					// position, and the middle control point is raised by BEZIER_UP_HEIGHT.
					Vector3 pos3 = vtCoconutEndWorldPos + (transform.parent.position - vtCoconutEndWorldPos).normalized * 10.0f;
					Vector3 pos2 = (transform.position + pos3) * 0.5f;
					
					pos2.y = pos2.y + BEZIER_UP_HEIGHT;
					
					m_oBezier = new Bezier(transform.position, pos2, pos3);
				
					fBeginBezierTime = Time.time;
					bBounce = false;
				}
			}
			else
			{
				float deltaTime = Time.time - fBeginBezierTime;
				// The bounce lasts 1/1.5, about 0.67 s; then the coconut stops and the spray fires
				// with an emission of 5 to 14.
				deltaTime *= 1.5f;
				if( deltaTime > 1.0f )
				{	
					bBeginCastCoconut = false;
					m_oCoconutCast.RecoverRevealObject();
					
					// 入水水花
					m_objParticleSpray.SetActiveRecursively(true);
					m_objParticleSpray.transform.position = transform.position;
					m_objParticleSpray.transform.particleSystem.emissionRate = Random.Range( 5, 15 );
					GameMgr.Instance.PlayAudio( EuAudioType.eu_fall_water );
					
					m_oBezier = null;
					return;
				}
				transform.position = m_oBezier.GetPointAtTime( deltaTime );
			}
		}
	}

    //Trigger碰撞------
    void OnTriggerEnter( Collider other )
    {
        if( other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer )
		{
			DealCollision( other );
       	}
    }

	// 投掷椰子
	public void BeginDown()
	{
		vtCoconutInitWorldPos = transform.parent.TransformPoint( vtCoconutInitLocalPos );
		transform.position = vtCoconutInitWorldPos;
		
		RaycastHit hitInfo;
		// If the raycast misses, vtCoconutEndWorldPos keeps its previous value.
		if( Physics.Raycast( vtCoconutInitWorldPos, -Vector3.up, out hitInfo, 50.0f, CommonData.layerMaskPipeBody ) )
		{
			vtCoconutEndWorldPos = hitInfo.point;
		}
		// The control point lies midway between start and landing, which keeps the fall on the
		// straight line between them.
		m_oBezier = new Bezier(vtCoconutInitWorldPos, (vtCoconutInitWorldPos + vtCoconutEndWorldPos) * 0.5f, vtCoconutEndWorldPos );
		fBeginBezierTime = Time.time;
		
		gameObject.SetActiveRecursively(true);
		
		bBeginCastCoconut = true;
		bBounce = true;
	}

    void OnDisable()
    {
        bBeginCastCoconut = false;
    }
	
	protected override void InactiveMyself( )
	{
		gameObject.SetActiveRecursively( false );
	}

    protected override void Init( )
	{
		m_objParent = gameObject;
		m_bCanCollideFly = true;
    }
}
