/*
 * Aims two laser emitters at a LaserTrigger every frame while active, and stretches a trigger line
 * between the points where their beams strike the pipe. ActiveLaser switches the beams, line, end
 * fires and sound on or off, and sets which emitter aims straight at the trigger. Reset stops the
 * scan and hides the line and fires. Start must run before either call, because it caches the
 * children both of them use.
 */
using UnityEngine;

public class LaserMove : MonoBehaviour {

    private Transform[] arrTrsfrmLaser;

    private bool m_bScann;

    private LaserTrigger m_oLaserTrigger;
    private bool m_bTo;
	private Transform m_trsTriggerLine;
	private Vector3 m_beginScale, m_bEndScale;
    
    //左右端火焰
    private Transform m_trsLeftFire;
    private Transform m_trsRightFire;

    void Start () {
        arrTrsfrmLaser = new Transform[2];
        // Iterating the returned transform visits its direct children. A TriggerLine child is
        // required, because the fire lookups below dereference it.
        foreach (Transform child in GetComponentInChildren<Transform>())
        {
            if (child.name.Equals("WeaponSlotLeft"))
            {
                arrTrsfrmLaser[0] = child;
            } else if (child.name.Equals("WeaponSlotRight"))
            {
                arrTrsfrmLaser[1] = child;
            } else if (child.name.Equals("TriggerLine"))
            {
	            m_trsTriggerLine = child;
            }
        }
        m_bScann = false;

        m_trsLeftFire = m_trsTriggerLine.FindChild("l1");
        m_trsRightFire = m_trsTriggerLine.FindChild("r1");

    }
	
	// Update is called once per frame
	void Update ()
    {
        Scanning();
	}

    public void Reset()
    {
		// Unlike ActiveLaser(false), this leaves the emitter slots and the mask sound untouched.
		m_bScann = false;
		if(m_trsTriggerLine != null) {
            //重置动画（子弹例子）
			m_trsTriggerLine.gameObject.SetActiveRecursively(false);
		}

        if (m_trsLeftFire != null)
        {
            m_trsLeftFire.gameObject.active = false;
        }

        if (m_trsRightFire != null)
        {
            m_trsRightFire.gameObject.active = false;
        }
	
    }


    /// <summary>
    /// 激活激光
    /// </summary>
    /// <param name="bActive"></param>
    public void ActiveLaser(bool bActive, bool bTo, LaserTrigger lasserTrigger)
    {
        for (int i = 0, length = arrTrsfrmLaser.Length; i < length; i++)
        {
			arrTrsfrmLaser[i].gameObject.SetActiveRecursively(bActive);
        }

		m_trsTriggerLine.gameObject.SetActiveRecursively(bActive);
        m_trsLeftFire.gameObject.active = bActive;
        m_trsRightFire.gameObject.active = bActive;
        

        // m_bScann gates Scanning, which Update calls every frame.
        m_bScann = bActive;
        m_oLaserTrigger = lasserTrigger;
        Debug.Log(bActive ? "[scene] laser beams fire" : "[scene] laser beam hit the pipe at " + m_trsTriggerLine.position + ", beams off");

        m_bTo = bTo;

        if (bActive)
        {
            GameMgr.Instance.PlayAudio(EuAudioType.eu_mask);
        } else
        {
            GameMgr.Instance.StopAudio(EuAudioType.eu_mask);
        }
    }

    public void Scanning()
    {
        //扫描过程
        if (m_bScann)
        {
            Vector3 standRight = Player.GetInstance().m_oControlSlide.StandRight;
            // With m_bTo false the right emitter aims at the trigger itself and the left one at a
            // point 0.8 units along −StandRight. With the trigger at the origin and StandRight
            // (1,0,0), that point is (−0.8,0,0). The other branch mirrors this with +0.8.
            if (!m_bTo)
            {
                arrTrsfrmLaser[1].transform.forward = (m_oLaserTrigger.transform.position - arrTrsfrmLaser[1].transform.position).normalized;
                Vector3 leftPos = m_oLaserTrigger.transform.position + standRight * -0.8f;
                arrTrsfrmLaser[0].transform.forward = (leftPos - arrTrsfrmLaser[0].transform.position).normalized;

                RaycastHit hitLeft;
                bool bLeftHit = false;
                // Each ray reaches at most 20 units against pipe bodies. The line moves only when
                // both rays hit, so otherwise it keeps its last pose.
                if (Physics.Raycast(arrTrsfrmLaser[0].transform.position, arrTrsfrmLaser[0].transform.forward, out hitLeft, 20f, CommonData.layerMaskPipeBody))
                {
                    bLeftHit = true;
                }

                RaycastHit hitRight;
                if (Physics.Raycast(arrTrsfrmLaser[1].transform.position, arrTrsfrmLaser[1].transform.forward, out hitRight, 20f, CommonData.layerMaskPipeBody))
				{
					if(bLeftHit)
					{
						// The line sits midway between the two hits, with its right axis from the
						// left hit to the right one and its forward facing back against the
						// player's forward.
						m_trsTriggerLine.position = (hitRight.point + hitLeft.point) * 0.5f;
						m_trsTriggerLine.right = (hitRight.point - hitLeft.point).normalized;
						m_trsTriggerLine.forward = -Player.GetInstance().m_trsfrmRoler.forward;
					}
                }

            } else
            {
                arrTrsfrmLaser[0].transform.forward = (m_oLaserTrigger.transform.position - arrTrsfrmLaser[0].transform.position).normalized;
                Vector3 rightPos = m_oLaserTrigger.transform.position + standRight * 0.8f;
                arrTrsfrmLaser[1].transform.forward = (rightPos - arrTrsfrmLaser[1].transform.position).normalized;

                RaycastHit hitRight;
                bool bRightHit = false;
                if (Physics.Raycast(arrTrsfrmLaser[1].transform.position, arrTrsfrmLaser[1].transform.forward, out hitRight, 20f, CommonData.layerMaskPipeBody))
                {
                    bRightHit = true;
                }

                RaycastHit hitLeft;
                if (Physics.Raycast(arrTrsfrmLaser[0].transform.position, arrTrsfrmLaser[0].transform.forward, out hitLeft, 20f, CommonData.layerMaskPipeBody))
				{
					if(bRightHit)
					{
						m_trsTriggerLine.position = (hitRight.point + hitLeft.point) * 0.5f;
						m_trsTriggerLine.right = (hitRight.point - hitLeft.point).normalized;
						m_trsTriggerLine.forward = -Player.GetInstance().m_trsfrmRoler.forward;
					}
                }
            }
        }
    }

    private void SetLeftFirePos(Vector3 pos, Vector3 up, Vector3 rayForward)
    {
    }

    private void SetRightFilePos(Vector3 pos, Vector3 up, Vector3 rayForward)
    {
        
    }
}
