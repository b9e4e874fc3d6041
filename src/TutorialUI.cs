/*
 * Shows and hides two tutorial hints that share one text label: a finger moved beside a target
 * control, and a left or right tilt arrow. Awake finds the children and hides all of them but the
 * label, so it must run before any other call. Callers read the public flags to know which hint is
 * up; the rotate flag clears as soon as DelayInactiveRotate is called, while the arrow and text
 * stay until the delay ends.
 */
using UnityEngine;

// The tutorial's hints over the other screens: a finger pointing at the control to use.
public class TutorialUI : MonoBehaviour
{
    /// <summary>
    /// OnDestroy clears this only while it still points at this object, so a newer instance is not
    /// wiped.
    /// </summary>
    static TutorialUI _instance;
    public static TutorialUI Instance {
        get { return _instance; }
    }

    public bool m_bActiveFingerUI;
    Transform m_trsFinger;
    // The run's tilt hints: an arrow with a text over a dark background.
    public bool m_bActiveRotateUI;
    GameObject m_objBackground;
    GameObject m_objRotate;
    UILabel m_labelText;

    void Awake()
    {
        _instance = this;
        m_trsFinger = transform.FindChild("Finger");
        m_trsFinger.gameObject.SetActive(false);
        m_objBackground = transform.FindChild("Background").gameObject;
        m_objRotate = transform.FindChild("Rotate").gameObject;
        m_labelText = transform.FindChild("Text").GetComponent<UILabel>();
        m_objBackground.SetActive(false);
        m_objRotate.SetActive(false);
    }

    public void ActiveToLeftRotate(string strText) { ActiveRotate("left", strText); }
    public void ActiveToRightRotate(string strText) { ActiveRotate("right", strText); }

    void ActiveRotate(string strArrow, string strText)
    {
        m_objRotate.GetComponent<UISprite>().spriteName = strArrow;
        m_objRotate.SetActive(true);
        m_objBackground.SetActive(true);
        m_labelText.text = strText;
        m_bActiveRotateUI = true;
        Debug.Log("[tutorial] " + strText);
    }

    public void HideBackground()
    {
        m_objBackground.SetActive(false);
    }

    // The arrow stays a moment after the player turned.
    public void DelayInactiveRotate(float fDelay)
    {
        m_bActiveRotateUI = false;
        // A second call within the delay queues another InactiveRotate.
        Invoke("InactiveRotate", fDelay);
    }

    void InactiveRotate()
    {
        m_objRotate.SetActive(false);
        // The label is shared with the finger hint, so this also clears a finger text set during
        // the delay.
        m_labelText.text = "";
    }

    // Puts the finger on the target at its local position.
    public void ActiveFinger(Vector3 v3LocalPos, Transform trsTarget, string strText = "")
    {
        m_labelText.text = strText;
        // The finger takes the target's parent, so v3LocalPos is in the parent's space.
        m_trsFinger.parent = trsTarget.parent;
        m_trsFinger.localPosition = v3LocalPos;
        m_trsFinger.gameObject.SetActive(true);
        m_bActiveFingerUI = true;
        Debug.Log("[tutorial] finger on " + trsTarget.name + (strText == "" ? "" : ": " + strText));
    }

    public void InactiveFinger()
    {
        // Brought back under this object, the finger is not destroyed with the target's screen.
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
