// Stand-in for NGUI's widgets and tweens: UILabel and UISprite keep their values; TweenScale and
// TweenPosition move their value from `from` to `to` over `duration` in Update, as Once or
// PingPong, once PlayForward has started them. A tap reaches a button the way NGUI's camera
// delivers it: the host sends OnPress/OnClick to the button's GameObject.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    float m_fFactor;
    int m_iDirection;

    public void PlayForward()
    {
        m_iDirection = 1;
        enabled = true;
    }

    void Update()
    {
        if (m_iDirection == 0) return;
        m_fFactor += m_iDirection * (duration > 0 ? Time.deltaTime / duration : 1f);
        if (style == Style.Once && m_fFactor >= 1f)
        {
            m_fFactor = 1f;
            m_iDirection = 0;
            enabled = false;
        }
        else if (style == Style.PingPong && (m_fFactor > 1f || m_fFactor < 0f))
        {
            m_fFactor = m_fFactor > 1f ? 2f - m_fFactor : -m_fFactor;
            m_iDirection = -m_iDirection;
        }
        Sample(m_fFactor);
    }

    protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void Sample(float factor) { transform.localScale = from + (to - from) * factor; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void Sample(float factor) { transform.localPosition = from + (to - from) * factor; }
}
