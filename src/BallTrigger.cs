using UnityEngine;

/// <summary>
/// Drops a child ball two seconds after the player enters the trigger, and shows a ball warning on
/// the UI first.
/// </summary>
public class BallTrigger : MonoBehaviour {

    private bool m_bTriggerRun;
    private GameObject m_objBall;
    private ObsBall m_oBall;

    void Awake()
    {
        m_objBall = transform.FindChild("Ball").gameObject;
        m_oBall = m_objBall.GetComponent<ObsBall>();
    }

	// Use this for initialization
	void OnEnable () {
        m_objBall.SetActiveRecursively(false);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer)
        {
            GameControlUI.Instance.ActiveBallWarning();
            m_objBall.transform.localPosition = Vector3.zero;
            // The two second delay gives the warning time to show; Reset, registered when the ball
            // drops, clears the run flag so the next entry can fire again.
            Invoke("ActiveBall", 2f);
        }
    }

    void Reset()
    {
        m_bTriggerRun = false;
        m_oBall.Reset();
    }

    void ActiveBall()
    {
        // Guards against a second Invoke starting the same ball twice.
        if (m_bTriggerRun)
        {
		    return;
        }
        m_bTriggerRun = true;
        m_objBall.SetActiveRecursively(true);
        m_oBall.Trigger();
        // Only now is the ball awake and holding the camera, which its Reset needs.
        GameMgr.Instance.AddEventDelegate(Reset);
    }

    // Between the drop and the ball's end, while its pipe may already be recovered.
    public bool IsRunning()
    {
        return m_bTriggerRun;
    }


    void OnDisable()
    {
        m_bTriggerRun = false;
    }
}
