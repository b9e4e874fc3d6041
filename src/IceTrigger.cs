using UnityEngine;

/// <summary>
/// Starts a falling ice organ when the player enters, then turns this trigger off so it fires only
/// once (its collider only: hiding the object would hide the child ice too).
/// </summary>
public class IceTrigger : MonoBehaviour {

    private ObsIceOrgan m_oObjIceOrgan;
    private GameObject objRevealDanger;

    void Awake()
    {
        m_oObjIceOrgan = transform.FindChild("Ice").GetComponent<ObsIceOrgan>();
    }

	// Use this for initialization
	void OnEnable () {
	    collider.enabled = true;
	}
	

    public void SetDangerReveal()
    {
        Invoke("DealySetPos", 1f);
    }

    private void DealySetPos()
    {
        if (CGameDataMgr.g_euPhoneConfig == EuPhoneConfiguration.eu_config_smallphone)
        {
            return;
        }

        RaycastHit hit;
        // Casts 20 units down from just above the trigger to place the danger marker on the pipe.
        if (Physics.Raycast(transform.position + Vector3.up, -Vector3.up, out hit, 20f, CommonData.layerMaskPipeBody))
        {
            objRevealDanger = RevealDangerMgr.Instance.Pop();
            objRevealDanger.transform.up = hit.normal;
            objRevealDanger.transform.position = hit.point;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer)
        {
            m_oObjIceOrgan.OnBeginFall();
            collider.enabled = false;
        }
    }

    public void RecoverReveal()
    {
        // The marker is not cleared after Push, so a second call would push it again.
        if (objRevealDanger != null)
        {
            RevealDangerMgr.Instance.Push(objRevealDanger);
        }
    }
}
