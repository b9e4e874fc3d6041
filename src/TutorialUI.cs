using UnityEngine;

// The tutorial's hints over the other screens: a finger pointing at the control to use.
public class TutorialUI : MonoBehaviour
{
    static TutorialUI _instance;
    public static TutorialUI Instance {
        get { return _instance; }
    }

    public bool m_bActiveFingerUI;
    Transform m_trsFinger;

    void Awake()
    {
        _instance = this;
        m_trsFinger = transform.FindChild("Finger");
        m_trsFinger.gameObject.SetActive(false);
    }

    // Puts the finger on the target at its local position.
    public void ActiveFinger(Vector3 v3LocalPos, Transform trsTarget)
    {
        m_trsFinger.parent = trsTarget.parent;
        m_trsFinger.localPosition = v3LocalPos;
        m_trsFinger.gameObject.SetActive(true);
        m_bActiveFingerUI = true;
    }

    public void InactiveFinger()
    {
        m_trsFinger.parent = transform;
        m_trsFinger.gameObject.SetActive(false);
        m_bActiveFingerUI = false;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }
}
