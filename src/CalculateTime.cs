using UnityEngine;

// Times the slide of the current run: from the end of the countdown to the end line or the fall.
public class CalculateTime
{
    static CalculateTime g_oInstance;

    public static CalculateTime GetInstance()
    {
        if (g_oInstance == null) {
            g_oInstance = new CalculateTime();
        }
        return g_oInstance;
    }

    float m_fBeginTime;
    public float m_fCurSlideTime;

    public void BeginCurSlideTime()
    {
        m_fBeginTime = Time.time;
        m_fCurSlideTime = 0f;
    }

    public void EndCurSlideTime()
    {
        m_fCurSlideTime = Time.time - m_fBeginTime;
        Debug.Log(string.Format("[game] slide time {0:F1}s", m_fCurSlideTime));
    }
}
