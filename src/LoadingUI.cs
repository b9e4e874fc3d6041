using UnityEngine;

// The loading screen: a marker follows the loading bar from its left end to its right end.
public class LoadingUI : MonoBehaviour
{
    static LoadingUI _instance;
    public static LoadingUI Instance {
        get { return _instance; }
    }

    const float BAR_BEGIN_X = -200f;
    const float BAR_END_X = 200f;

    Transform m_trsFollow;
    public float m_fPercent;

    void Awake()
    {
        _instance = this;
        m_trsFollow = transform.FindChild("SpriteFollow");
    }

    public void SetFollowPos(float fPercent)
    {
        m_fPercent = Mathf.Clamp01(fPercent);
        Vector3 v3Pos = m_trsFollow.localPosition;
        v3Pos.x = Mathf.Lerp(BAR_BEGIN_X, BAR_END_X, m_fPercent);
        m_trsFollow.localPosition = v3Pos;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
