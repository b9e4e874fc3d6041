using UnityEngine;

/// <summary>
/// A cubic Bezier curve through four control points, evaluated over a time of 0 to 1.
/// </summary>
public class Bezier4
{
    private Vector3 m_vtP0;
    private Vector3 m_vtP1;
    private Vector3 m_vtP2;
    private Vector3 m_vtP3;

    public Bezier4(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        m_vtP0 = p0;
        m_vtP1 = p1;
        m_vtP2 = p2;
        m_vtP3 = p3;
    }

    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        return m_vtP0 * (u * u * u) + m_vtP1 * (3f * u * u * t) + m_vtP2 * (3f * u * t * t) + m_vtP3 * (t * t * t);
    }
}
