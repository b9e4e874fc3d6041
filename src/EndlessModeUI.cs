using UnityEngine;

// The endless mode's screen; at the end of the run it shows without its pause button.
public class EndlessModeUI : MonoBehaviour
{
    public static bool m_bShowPauseBtn = true;

    void Awake()
    {
        transform.FindChild("BtnPause").gameObject.SetActive(m_bShowPauseBtn);
    }
}
