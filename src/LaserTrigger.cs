/*
 * Runs a scripted mask sweep that follows the rider along the pipe once the rider enters this
 * trigger. Every active Update, UpdateCurPos first moves the object along the current pipe's point
 * list at the rider's speed. When the list runs out it fetches the next pipe through
 * UpdatePipeData, and if no pipe is found everything ends. The mask child then steps through timed
 * states sharing m_fBeginBezierTime: it slides in to center, curves to the sweep start, makes two
 * Bezier sweeps each followed by a two-second scan, and exits before EndLaser deactivates the
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserTrigger : MonoBehaviour
{
	private GameObject m_objMask;
	/// <summary>
	/// Master switch: Update does nothing until ActiveLaser sets it, and EndLaser or Reset clears
	/// it.
	/// </summary>
	private bool m_bBeginMove = false;
	private Bezier m_oBezierToLeftFromCenter;
	private Bezier4 m_oBezierTo;
	private Bezier4 m_oBezierBack;
	/// <summary>
	/// Start time of the running timed state; each state measures elapsed time from it and resets
	/// it when handing over to the next.
	/// </summary>
	private float m_fBeginBezierTime;
	// 准备到中心位置
	private bool m_bToCenter = false;
	// 还没有到左中方向，准备到左中方向
	private bool m_bToLeftFromCenter;
	// 准备到起始位置
	private bool m_bToInitPos = false;
	// true为从右到左，false为相反
	private bool m_bTo = false;
	// 扫描次数
	private int m_iScanTime = 0;
	
	private Vector3 m_maskInitPos;
	private Vector3 m_maskCenterPos;
	private Vector3 m_maskEndPos;
	
	private LaserMove m_oLaser;
	// 是否在等待扫描中
	private bool m_bWaitScann = false;
	
	// 水管相关---------
	private PipeMgr m_oPipeMgr;
	// 水管hit检测使用的layer
	private LayerMask m_layermaskPipe;
	// 当前水管的序号
	private int pipeIndex = -1;
	// 当前水管的数据列表
	private ComponentData m_oCmpData;
	// 当前点的次序
	private List<Vector3> m_listPoint;
	/// <summary>
	/// Index into m_listPoint of the point being chased; m_vtTargetPoint and m_vtLastPoint are the
	/// world positions of it and the previous point, and together they give the segment direction.
	/// </summary>
	private int m_iCurPointIndex;
	private Vector3 m_vtTargetPoint;
	private Vector3 m_vtLastPoint;
	private int m_iCurPipeId;

	void Awake()
	{
		// The mask must be a direct child named mask that carries LaserMove; it starts hidden
		// until ActiveLaser shows it.
		m_objMask = transform.FindChild("mask").gameObject;
		m_oLaser = m_objMask.GetComponent<LaserMove>();
		m_objMask.SetActiveRecursively( false );
		m_bBeginMove = false;
		
		float upHeight = 4.5f;
		float rightHeight = 1.5f;
		float upDownDis = 0.30f;
		float centerScope = 0.75f;
		float frontHeight = -2.0f;

	    // The sweep ends sit 1.5 either side of center at height 4.5, and the inner control points
	    // are offset 0.3 up and down, so the curve dips and rises slightly across the middle.
	    Vector3 pos1To = new Vector3(-rightHeight, upHeight, frontHeight);
		Vector3 pos2To = new Vector3(-centerScope, upHeight + upDownDis, frontHeight);
		Vector3 pos3To = new Vector3(centerScope, upHeight - upDownDis, frontHeight);
		Vector3 pos4To = new Vector3(rightHeight, upHeight, frontHeight);
		
		m_oBezierTo = new Bezier4(pos1To, pos2To, pos3To, pos4To);
		// The same four points reversed, so the back sweep retraces the forward one starting from
		// the positive-x end.
		m_oBezierBack = new Bezier4(pos4To, pos3To, pos2To, pos1To);
		
		// 掩码的位置
		m_maskInitPos = new Vector3( -10.0f, upHeight + 0.5f, frontHeight );
		m_maskCenterPos = new Vector3( 0.0f, upHeight + 0.5f, frontHeight );
		m_maskEndPos = new Vector3( 10.0f, upHeight, frontHeight );
		
		// Quadratic curve from the mask center to pos4To, which is where m_oBezierBack starts.
		m_oBezierToLeftFromCenter = new Bezier(m_maskCenterPos, new Vector3(rightHeight,upHeight,0), pos4To );
		
		// -1 makes the first UpdatePipeData locate the pipe beneath by raycast instead of
		// advancing to the next pipe.
		pipeIndex = -1;
	}
	
	void Start()
	{
		if( GameMgr.Instance != null )
		{
			m_oPipeMgr = GameMgr.Instance.m_oPipeMgr;
		}
		else
		{
			// Without GameMgr there is no pipe manager to read, so the component switches itself
			// off.
			enabled = false;
		}
		m_layermaskPipe = CommonData.layerMaskPipeBody;
	}

	private void EndLaser()
	{
		m_bBeginMove = false;
		m_oCmpData = null;
		
		// Deactivating the object also runs OnDisable, which resets the state flags and the
		// LaserMove.
		gameObject.SetActiveRecursively(false);
	}
	
	void Update()
	{
		if( m_bBeginMove )
		{
			// 更新当前的位置----
			if( !UpdateCurPos() )
			{
				EndLaser();
				return;
			}

			float deltaTime = Time.time - m_fBeginBezierTime;
			
			if( m_bWaitScann )
			{
				// After two seconds the laser is turned off and the next sweep's clock starts.
				// After the second scan the exit begins and EndLaser is scheduled three seconds
				// later.
				if( deltaTime > 2.0f )
				{
					m_fBeginBezierTime = Time.time;
					m_oLaser.ActiveLaser(false,false,this);
					m_bWaitScann = false;
					
					if( m_iScanTime == 2 )
					{
						m_bToInitPos = true;
						
						Invoke( "EndLaser", 3.0f );
					}
				}
				
				// 等待也会更新位置-----------
				return;
			}
			
			if( m_bToInitPos )
			{
				// Exit timeline: from 0 to 1 s the mask eases toward center, from 1 to 2 s it
				// holds, and from 2 to 3 s it moves linearly from center to m_maskEndPos. At 2.5
				// s, deltaTime becomes 0.5 after two decrements, putting the mask halfway.
				if( deltaTime > 1.0f )
				{
					deltaTime--;
					if( deltaTime < 1.0f )
					{
						return;
					}
					
					deltaTime--;
					if( deltaTime < 1.0f )
					{
						m_objMask.transform.localPosition = m_maskCenterPos * ( 1.0f - deltaTime ) + m_maskEndPos * deltaTime;
					}
					return;
				}
				m_objMask.transform.localPosition = Vector3.Lerp( m_objMask.transform.localPosition, m_maskCenterPos, 2.0f * Time.deltaTime );
				return;
			}
			
			if( m_bToCenter )
			{
				// Halving the elapsed time maps 0 to 2 s onto the 0 to 1 interpolation parameter,
				// so the slide-in takes two seconds.
				deltaTime *= 0.5f;
				if( deltaTime >= 1.0f )
				{
					deltaTime = 1.0f;
					m_bToCenter = false;
					
					m_fBeginBezierTime = Time.time;
					m_bToLeftFromCenter = true;
				}
				
				m_objMask.transform.localPosition = m_maskInitPos + ( m_maskCenterPos - m_maskInitPos ) * deltaTime;
				return;
			}
			
			if( m_bToLeftFromCenter )
			{
				// Scaling by 0.8 makes this curve last 1.25 s. It ends with m_bTo false, so the
				// first sweep uses m_oBezierBack.
				deltaTime *= 0.8f;
				if( deltaTime > 1.0f )
				{
					deltaTime = 1.0f;
					m_bToLeftFromCenter = false;
					
					m_bTo = false;
					m_fBeginBezierTime = Time.time;
				}	
				
				m_objMask.transform.localPosition = m_oBezierToLeftFromCenter.GetPointAtTime( deltaTime );
				return;
			}
			
			// Each sweep lasts two seconds. At its end m_bTo flips, the scan count rises and a
			// scan wait starts; ActiveLaser receives the already flipped flag.
			deltaTime *= 0.5f;
			if( m_bTo )
			{
				if( deltaTime > 1.0f )
				{
					deltaTime = 1.0f;
					m_fBeginBezierTime = Time.time;
					m_bTo = false;
					
					++m_iScanTime;
					m_bWaitScann = true;
					m_oLaser.ActiveLaser(true,m_bTo,this);
				}
				
				m_objMask.transform.localPosition = m_oBezierTo.GetPointAtTime( deltaTime );
			}
			else
			{
				if( deltaTime > 1.0f )
				{
					deltaTime = 1.0f;
					m_fBeginBezierTime = Time.time;
					m_bTo = true;
					
					++m_iScanTime;
					m_bWaitScann = true;
					m_oLaser.ActiveLaser(true,m_bTo,this);
				}
				
				m_objMask.transform.localPosition = m_oBezierBack.GetPointAtTime( deltaTime );
			}
		}
	}

    void OnTriggerEnter( Collider other )
    {
        if( other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer )
        {
            ActiveLaser();
        }
    }
	
	private void ActiveLaser()
	{
        // Re-entering the trigger during a run does not restart the sequence.
        if( m_bBeginMove )
        {
            return;
        }

		m_bBeginMove = true;
		
		m_fBeginBezierTime = Time.time;
		m_bToCenter = true;
		
		m_objMask.active = true;
		
		m_bWaitScann = false;
		
		// 扫描次数
		m_iScanTime = 0;
		Debug.Log("[scene] laser mask follows the rider");
	}

	// Between the rider's entry and the mask's return, while its pipe may already be recovered.
	public bool IsRunning()
	{
		return m_bBeginMove;
	}
	
	void OnDisable()
	{
		Reset();
		
		if( m_oLaser != null )
		{
			m_oLaser.Reset();
		}
	}
	
	/// <summary>
	/// Clears the state flags and pipe index and stops the mask audio; OnDisable calls it.
	/// </summary>
	public void Reset()
	{
		m_bBeginMove = false;
		pipeIndex = -1;

		m_bToCenter = false;
		m_bToLeftFromCenter = false;
		m_bToInitPos = false;
		m_bTo = false;

        GameMgr poGameMgr = GameMgr.Instance;
        if( null != poGameMgr )
        {
            poGameMgr.StopAudio( EuAudioType.eu_mask );
        }
    }

    private bool UpdateCurPos()
    {
        //获取当前的管道的位置-------------
        if( m_oCmpData == null )
        {
            // With no cached pipe data, as on the first frame or after EndLaser, the pipe is
            // looked up, and a failed lookup ends the laser.
            if( !UpdatePipeData() )
                return false;
        }

        // 如果是交叉管道
        if (m_iCurPipeId == 10)
        {
            CheckLeftRightSidesInCrossPipe();
        }
        // 已经到达最近位置---------
        m_vtTargetPoint = m_listPoint[m_iCurPointIndex];
        // 转化位置坐标到世界坐标，注意顺序
        m_vtTargetPoint = m_oCmpData.transform.TransformPoint(m_vtTargetPoint);

        // Within 4 units of the target, the next point becomes the target. Past the list end the
        // next pipe is loaded and the old target becomes the last point, so the segment direction
        // bridges the two pipes.
        if (Vector3.Distance(transform.position, m_vtTargetPoint) < 4.0f)
        {
            if (m_iCurPointIndex + 1 < m_listPoint.Count)
            {
                ++m_iCurPointIndex;
            }
            else
            {
                if (!UpdatePipeData())
                    return false;
                m_vtLastPoint = m_vtTargetPoint;
            }

            m_vtTargetPoint = m_listPoint[m_iCurPointIndex];
            m_vtTargetPoint = m_oCmpData.transform.TransformPoint(m_vtTargetPoint);
        }
        // Within a list the previous point gives the segment start; at index 0 the value carried
        // over from the previous pipe is kept.
        if (m_iCurPointIndex - 1 >= 0)
        {
            m_vtLastPoint = m_listPoint[m_iCurPointIndex - 1];
            m_vtLastPoint = m_oCmpData.transform.TransformPoint(m_vtLastPoint);
        }

        Vector3 dir = (m_vtTargetPoint - transform.position).normalized;

        //转向--------------------------
        transform.forward = Vector3.Lerp(transform.forward, -dir, 10.0f * Time.deltaTime);
        
        //移动--------------------------
        // Speed is the player's velocity along the pipe segment, so the trigger keeps pace with
        // the player down the pipe.
        Vector3 vtResultDir = (m_vtTargetPoint - m_vtLastPoint).normalized;

        // A negative projection, with the rider moving against the segment, moves the object away
        // from the target.
        float fSpeed = Vector3.Dot(vtResultDir, Player.GetInstance().rigidbody.velocity);

        transform.position = transform.position + dir * fSpeed * Time.deltaTime;

        return true;
    }

    private bool UpdatePipeData()
    {
        RaycastHit hitInfo;
        // First lookup: cast down up to 50 units onto the pipe-body layer. The hit object's name
        // is split on underscores; its first field is the pipe index, its second the pipe id, and
        // the nearest point in that pipe becomes the start.
        if( pipeIndex == -1 )
        {
            if( Physics.Raycast( transform.position, -Vector3.up, out hitInfo, 50.0f, m_layermaskPipe ) )
            {
                string[] strs = hitInfo.transform.name.Split( '_' );

                pipeIndex = ConvertType.ToInt( strs[0] );
				m_iCurPipeId = ConvertType.ToInt( strs[1] );

                m_oCmpData = m_oPipeMgr.GetCurPipeData( pipeIndex );

                m_listPoint = m_oCmpData.GetCurNearestPos( transform.position, out m_iCurPointIndex );
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Later lookups guess index plus one. A probe 4.2 units beyond the last target along
            // the segment, raised 1 unit, then casts down, and the hit name's index overrides the
            // guess.
            pipeIndex++;

            Vector3 vtPos = m_vtTargetPoint + (m_vtTargetPoint - m_vtLastPoint).normalized * 4.2f;
            vtPos = vtPos + Vector3.up * 1.0f;
            if( Physics.Raycast( vtPos, -Vector3.up, out hitInfo, 50.0f, m_layermaskPipe ) )
            {
                string[] strs = hitInfo.transform.name.Split( '_' );

                int iNewIndex = ConvertType.ToInt( strs[0] );
				m_iCurPipeId = ConvertType.ToInt( strs[1] );
                if( iNewIndex != pipeIndex )
                {
                    pipeIndex = iNewIndex;
                }
            }
            else
            {
                return false;
            }

            m_oCmpData = m_oPipeMgr.GetCurPipeData( pipeIndex );
            m_listPoint = m_oCmpData.GetCurNearestPos( transform.position, out m_iCurPointIndex );
            // A newly entered pipe is followed from its first point, whatever nearest index
            // GetCurNearestPos reported.
            m_iCurPointIndex = 0;
        }

        return true;
    }

    public void CheckLeftRightSidesInCrossPipe()
    {
        // Past point 30 the chosen list is kept. Up to there, the list whose mid point at the
        // current index lies nearer the rider, compared in the pipe's local space, is used.
        if ( m_iCurPointIndex > 30 )
        {
            return;
        }

        Vector3 vtPlayerPos = Player.GetInstance().transform.position;
        vtPlayerPos = m_oCmpData.transform.InverseTransformPoint( vtPlayerPos );

        float fDis1 = Vector3.Distance( vtPlayerPos, m_oCmpData.listVerticesMid[m_iCurPointIndex] );
        float fDis2 = Vector3.Distance( vtPlayerPos, m_oCmpData.otherVerticesMid[m_iCurPointIndex] );

        if ( fDis1 < fDis2 )
        {
            m_listPoint = m_oCmpData.listVerticesMid;
        }
        else
        {
            m_listPoint = m_oCmpData.otherVerticesMid;
        }
    }
}
