using UnityEngine;

// The ink splashed over the screen; a revive wipes it.
public class SprayInk : MonoBehaviour
{
    public static SprayInk m_oInstance;

    void Awake()
    {
        m_oInstance = this;
    }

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
