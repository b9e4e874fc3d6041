using UnityEngine;

// The ink splashed over the screen; a revive wipes it. It starts hidden, and GameControlUI, whose
// child it is, sets the instance.
public class SprayInk : MonoBehaviour
{
    public static SprayInk m_oInstance;

    void OnDestroy()
    {
        if (m_oInstance == this) {
            m_oInstance = null;
        }
    }

    public void DisableScreenInk()
    {
        gameObject.SetActive(false);
    }
}
