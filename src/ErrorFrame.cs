/*
 * Shows an error message on a child label, then clears it and hides the frame through UIMgr one
 * second later.
 */
using UnityEngine;

public class ErrorFrame : MonoBehaviour
{
    private UILabel m_label;

    private void Awake()
    {
        m_label = transform.FindChild("Label").GetComponent<UILabel>();
    }

    public void ShowErrorInfo(string info)
    {
        m_label.text = info;
        // The method is named by string, so renaming EndPrompt breaks this delayed call.
        Invoke("EndPrompt", 1f);
    }
    private void EndPrompt()
    {
        m_label.text = string.Empty;
        UIMgr.Instance.InactiveErrorFrameUI();
    }
}
