/*
 * Drives a flying quick-time event for the rider. QTEReadyData stores the ready point, facing and
 * fly target. During the ready state, FixedUpdateQTE pushes the rigidbody toward the ready point
 * and turns it. QTEBegin then switches physics off and builds a curve to the target. UpdateQTE
 * follows that curve for 1.6 seconds, then restores physics, launches the rider and moves to the
 * exit state.
 */
using UnityEngine;

public class CFlyQTE : CQTE
{
    private Vector3 QTEReadyPos;

    private Vector3 QTEReadyForceDir;

    private Vector3 QTEReadyUpDir;

    private Vector3 QTEFlyTargetPos;

    private Bezier m_oBezier = null;

    private float fBeginTime;

    public override void UpdateQTE()
    {
        if( m_oPlayer.m_euSlideState == EuSlideState.eu_qte_nophysic )
        {
            if(m_oBezier != null)
            {
                // The 0.625 factor makes the ratio reach 1 after 1.6 seconds; for example, 0.8 s
                // in gives 0.5, the curve's midpoint.
                float InterpolationRatio = ( Time.time - fBeginTime ) * 0.625f;
                
                m_trsfrmRoler.position = m_oBezier.GetPointAtTime( InterpolationRatio );
                
                if( InterpolationRatio >= 1.0f )
                {
                    ActivePhysicProperty();
                    
                    // Physics is switched back on first so this impulse takes effect; it pushes
                    // down and forward in the rider's local space.
                    rigidbody.AddRelativeForce( new Vector3( 0, -15, 10 ), ForceMode.Impulse );

                    m_oPlayer.SetQTEState( EuSlideState.eu_qte_exit );
                    
                    m_oPlayer.SetCurPlayAnim( EuAnimationType.anim_fly_end, 2.0f );
                }
            }
            else
            {
                Debug.Log( "qtefly  " + Time.time );
            }
        }
    }
    
    public override void FixedUpdateQTE()
    {
        float fSpeed = rigidbody.velocity.magnitude;
        
        m_oPlayer.m_oControlSlide.m_euFollowState = EuCameraFollowState.enum_camera_speedup;

        switch( m_oPlayer.m_euSlideState )
        {
            case EuSlideState.eu_qte_ready:
            {
                Vector3 v3GetTo = QTEReadyPos - m_trsfrmRoler.position;

                v3GetTo.Normalize();
                
                Vector3 Standforward = m_oPlayer.m_oControlSlide.StandForward;
                // Keeps the horizontal heading of the stand-forward vector but takes its vertical
                // slope from the direction to the ready point.
                Standforward.y = v3GetTo.y;
                
                // The impulse tops speed up to the maximum: with a maximum of 30 and a speed of 20
                // the push is 10, and above the maximum it turns negative and slows the rider.
                float fSpeedUp = CommonData.QTE_READY_MAX_SPEED - fSpeed;
                
                rigidbody.AddForce( Standforward.normalized * fSpeedUp, ForceMode.Impulse );
                
                Quaternion q = Quaternion.LookRotation( QTEReadyForceDir, QTEReadyUpDir );
                // In a fixed step, Time.deltaTime is the fixed step, so at 0.02 s the rotation
                // closes 20% of the gap each step.
                m_trsfrmRoler.rotation = Quaternion.Lerp( m_trsfrmRoler.rotation, q, 10 * Time.deltaTime );
            }
                break;
        }
    }

    public override void QTEBegin()
    {
        ActiveBezier();
    }
    
    public override void QTEReadyData( Vector3 forceDir, Vector3 up, Vector3 pos, Vector3 flyTargetPos )
    {
        QTEReadyForceDir = forceDir;

        QTEReadyUpDir = up;

        QTEReadyPos = pos;

        QTEFlyTargetPos = flyTargetPos;
    }

    public void ActiveBezier()
    {
        Vector3 ControllPoint01 = m_trsfrmRoler.position + (QTEFlyTargetPos - m_trsfrmRoler.position) * 0.3f;

        // The control point sits 30% of the way to the target, raised 40 above the target's
        // height, so the path arcs upward before descending.
        ControllPoint01.y = QTEFlyTargetPos.y + 40;

        m_oBezier= new Bezier( m_trsfrmRoler.position, ControllPoint01, QTEFlyTargetPos );

        fBeginTime = Time.time;
        Debug.Log("[game] fly QTE: the rider flies to the target");

        InactivePhysicProperty();
    }

    public override Vector3 GetNewPos()
    {
        return QTEFlyTargetPos;
    }

    public override Bezier GetVehicleFallCurve(Vector3 beginPos)
    {
        Vector3 endPos = QTEFlyTargetPos;
        // The vehicle's curve ends 100 below the fly target, with a control point 60 above its
        // start.
        endPos.y -= 100.0f;

        Vector3 ControllPoint01 = beginPos + (endPos - beginPos) * 0.3f;
        ControllPoint01.y = beginPos.y + 60;

        return new Bezier( beginPos, ControllPoint01, endPos );
    }
}
