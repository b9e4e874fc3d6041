using UnityEngine;

/// <summary>
/// The vehicle flying off without its rider: it leaves the rider, follows a curve for a set time,
/// then waits at the new place (where the rider lands) facing on, until the rider takes it back.
/// </summary>
public class VehicleFall
{
    private Transform m_trsVehicle;
    private Vector3 m_vtNewPos;
    private Vector3 m_vtForward;
    private Transform m_trsOldParent;
    private Vector3 m_vtOldLocalPos;
    private Quaternion m_qOldLocalRot;
    private Bezier m_oCurve;
    private float m_fDuration;
    private float m_fBeginTime;

    public VehicleFall(Transform vehicle, Vector3 newPos, Vector3 forward)
    {
        m_trsVehicle = vehicle;
        m_vtNewPos = newPos;
        m_vtForward = forward;
        m_trsOldParent = vehicle.parent;
        m_vtOldLocalPos = vehicle.localPosition;
        m_qOldLocalRot = vehicle.localRotation;
        vehicle.parent = null;
    }

    public void SetVehicleFallData(Bezier curve, float durationSeconds)
    {
        m_oCurve = curve;
        m_fDuration = durationSeconds;
        m_fBeginTime = Time.time;
    }

    /// <summary>One step of the fall; true once it has run its time.</summary>
    public bool UpdateVehiclePos()
    {
        float t = (Time.time - m_fBeginTime) / m_fDuration;
        m_trsVehicle.position = m_oCurve.GetPointAtTime(Mathf.Clamp01(t));
        return t >= 1f;
    }

    /// <summary>A fall given no new place (the end line's) leaves the vehicle where it fell.</summary>
    public void SetVehicleNewPos()
    {
        if (m_vtForward == Vector3.zero)
        {
            return;
        }
        m_trsVehicle.position = m_vtNewPos;
        m_trsVehicle.forward = m_vtForward;
    }

    public void ResetVehicleToOldState()
    {
        m_trsVehicle.parent = m_trsOldParent;
        m_trsVehicle.localPosition = m_vtOldLocalPos;
        m_trsVehicle.localRotation = m_qOldLocalRot;
    }
}
