using UnityEngine;

/// <summary>
/// A QTE acting on the rider: while it carries the rider along its path, physics is off and the
/// slide state is eu_qte_nophysic; it hands the rider back to physics at the end.
/// </summary>
public abstract class CQTE
{
    protected Player m_oPlayer;
    protected Transform m_trsfrmRoler;
    protected Rigidbody rigidbody;

    protected CQTE()
    {
        m_oPlayer = Player.GetInstance();
        m_trsfrmRoler = m_oPlayer.transform;
        rigidbody = m_oPlayer.rigidbody;
    }

    public abstract void UpdateQTE();

    /// <summary>The physics step of a QTE that pushes the rider; one that carries it has none.</summary>
    public virtual void FixedUpdateQTE()
    {
    }

    public abstract void QTEBegin();

    /// <summary>The ready flag's aim, for a QTE that steers the rider to it before it begins.</summary>
    public virtual void QTEReadyData(Vector3 forceDir, Vector3 up, Vector3 pos, Vector3 flyTargetPos)
    {
    }

    /// <summary>Where the rider comes down; the vehicle waits there.</summary>
    public abstract Vector3 GetNewPos();

    public abstract Bezier GetVehicleFallCurve(Vector3 beginPos);

    /// <summary>The player's tap during the QTE; true when it counts.</summary>
    public virtual bool QTEOperate()
    {
        return false;
    }

    public void ActivePhysicProperty()
    {
        m_oPlayer.ResetPhysicProperty(false, true);
    }

    public void InactivePhysicProperty()
    {
        m_oPlayer.ResetPhysicProperty(true, false);
        m_oPlayer.m_euSlideState = EuSlideState.eu_qte_nophysic;
    }
}
