using UnityEngine;

/// <summary>
/// A quadratic Bezier curve from a begin point through the pull of one control point to an end
/// point, evaluated over a time of 0 to 1.
/// </summary>
public class Bezier
{
    private Vector3 m_vtBegin;
    private Vector3 m_vtControl;
    private Vector3 m_vtEnd;

    public Bezier(Vector3 begin, Vector3 control, Vector3 end)
    {
        m_vtBegin = begin;
        m_vtControl = control;
        m_vtEnd = end;
    }

    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        return m_vtBegin * (u * u) + m_vtControl * (2f * u * t) + m_vtEnd * (t * t);
    }
}
