using UnityEngine;

// The boy on the first UI: he shakes as he falls in, then waves.
public class FirstUIBoyPanel : MonoBehaviour
{
    static FirstUIBoyPanel _instance;
    public static FirstUIBoyPanel Instance {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void PlayFallAnim()
    {
        animation.Play("fall");
    }

    public void BeginWaveAnim()
    {
        animation.CrossFade("wave", 0.2f);
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
