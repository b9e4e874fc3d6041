using UnityEngine;

/// <summary>
/// The jump QTE: from the begin flag the rider is carried along an arc to the "QTETargetPoint"
/// beside the flag. A tap before the top of the arc carries it over; without one the rider drops
/// from the top under physics.
/// </summary>
public class NewJumpQTE : CQTE
{
    private const float JUMP_TIME = 1f;
    // The arc's control point lies this far above the higher of its two ends.
    private const float JUMP_HEIGHT = 10f;

    private Vector3 m_vtTargetPos;
    private Bezier m_oBezier = null;
    private float m_fBeginTime;
    private bool m_bTapped;

    public void InitPosSet(Transform trsParent)
    {
        m_vtTargetPos = trsParent.FindChild("QTETargetPoint").position;
    }

    public override void QTEBegin()
    {
        Vector3 vtControl = (m_trsfrmRoler.position + m_vtTargetPos) * 0.5f;
        vtControl.y = System.Math.Max(m_trsfrmRoler.position.y, m_vtTargetPos.y) + JUMP_HEIGHT;
        m_oBezier = new Bezier(m_trsfrmRoler.position, vtControl, m_vtTargetPos);
        m_fBeginTime = Time.time;
        m_bTapped = false;
        InactivePhysicProperty();
        Debug.Log("[game] jump QTE: tap before the top");
    }

    public override bool QTEOperate()
    {
        if (!m_bTapped && m_oBezier != null && m_oPlayer.m_euSlideState == EuSlideState.eu_qte_nophysic && GetProgress() < 0.5f)
        {
            m_bTapped = true;
            Debug.Log("[game] jump QTE tapped");
        }
        return m_bTapped;
    }

    public override void UpdateQTE()
    {
        if (m_oBezier == null || m_oPlayer.m_euSlideState != EuSlideState.eu_qte_nophysic)
        {
            return;
        }

        float fProgress = GetProgress();
        bool bDrop = fProgress >= 0.5f && !m_bTapped;
        if (!bDrop)
        {
            m_trsfrmRoler.position = m_oBezier.GetPointAtTime(Mathf.Clamp01(fProgress));
        }

        if (bDrop || fProgress >= 1f)
        {
            Debug.Log(bDrop ? "[game] jump QTE missed: the rider drops" : "[game] jump QTE made");
            ActivePhysicProperty();
            m_oPlayer.SetQTEState(EuSlideState.eu_qte_exit);
        }
    }

    private float GetProgress()
    {
        return (Time.time - m_fBeginTime) / JUMP_TIME;
    }

    public override Vector3 GetNewPos()
    {
        return m_vtTargetPos;
    }

    /// <summary>
    /// The vehicle falls from where it is to 100 units below the landing point, first rising like
    /// the fly QTE's.
    /// </summary>
    public override Bezier GetVehicleFallCurve(Vector3 beginPos)
    {
        Vector3 endPos = m_vtTargetPos;
        endPos.y -= 100f;
        Vector3 vtControl = beginPos + (endPos - beginPos) * 0.3f;
        vtControl.y = beginPos.y + 60f;
        return new Bezier(beginPos, vtControl, endPos);
    }
}
