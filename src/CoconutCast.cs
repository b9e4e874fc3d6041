/*
 * Drops two child coconuts when the player enters, the second 0.6 seconds after the first, and can
 * mark the ground under the first coconut with a pooled danger marker. Init makes the root itself
 * the part that flies off on a hit.
 */
using UnityEngine;

public class CoconutCast : BaseObstacle {

    private ObsCoconut[] arrCoconut;

    private GameObject m_objRevealDanger;
    private bool m_bRecover;


    protected override void Init()
    {
        m_objParent = this.gameObject;
        m_bCanCollideFly = true;
        m_bRecover = false;
    }

    void Awake()
    {
        arrCoconut = new ObsCoconut[2];
        int coconutIndex = 0;

        // Direct children named CoconutObject fill the two slots in order; a third one would
        // overrun the array.
        foreach (Transform tfrm in GetComponentInChildren<Transform>())
        {
            if (tfrm.name.Equals("CoconutObject"))
            {
                arrCoconut[coconutIndex++] = tfrm.GetComponent<ObsCoconut>();
            }
        }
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
        // Casts from one unit above the first coconut, 50 units down onto pipe bodies. A marker is
        // taken from the pool only on a hit, and m_bRecover makes RecoverRevealObject hand it back
        // just once.
        if (Physics.Raycast(arrCoconut[0].transform.position + Vector3.up, -Vector3.up, out hit, 50f, CommonData.layerMaskPipeBody))
        {
            m_bRecover = true;
            m_objRevealDanger = RevealDangerMgr.Instance.Pop();
            m_objRevealDanger.transform.up = hit.normal;
            m_objRevealDanger.transform.position = hit.point;
        }
    }

    public void RecoverRevealObject()
    {
        if (m_bRecover)
        {
            if (m_objRevealDanger != null)
            {
                RevealDangerMgr.Instance.Push(m_objRevealDanger);
            }
            m_bRecover = false;
        }
    }
	
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer)
        {
            arrCoconut[0].BeginDown();
            Invoke("DownOtherCoconut", 0.6f);
        }
    }

    private void DownOtherCoconut()
    {
        arrCoconut[1].BeginDown();
    }
    
	protected override void InactiveMyself()
    {
        Collider collider = this.gameObject.GetComponent<Collider>();
        if (collider != null)
        {
            collider.enabled = false;
        }
	}
}
