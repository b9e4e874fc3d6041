using UnityEngine;

// The coin and gem levels' screen; at the end of the run it shows without its pause button.
public class SpecialLevelUI : MonoBehaviour
{
    public static bool m_bShowPauseBtn = true;

    void Awake()
    {
        transform.FindChild("BtnPause").gameObject.SetActive(m_bShowPauseBtn);
    }
}
