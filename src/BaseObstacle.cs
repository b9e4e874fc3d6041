/*
 * Base for obstacles that fly off when the player hits them. Subclasses call DealCollision from
 * their own trigger handlers, and Init decides whether a hit may launch m_objParent. The flight
 * follows a Bezier arc that Update advances until the object is hidden. m_bTrigger lets each hit
 * count once, until the flight ends, DelayResetFlag runs or the object is re-enabled.
 */
using UnityEngine;

public abstract class BaseObstacle : MonoBehaviour {

    protected GameObject m_objParent;
    protected bool m_bCollideFly;
    protected Bezier m_oBaseFlyBezier;
    protected float m_fBeginBezierTime;
    protected bool m_bCanCollideFly;
	protected bool m_bTrigger;
    protected Player m_oPlayer;
	protected Vector3 m_vtHitPoint;

	// Use this for initialization
    void Start()
    {
        Init();
        m_bTrigger = false;
        m_oPlayer = Player.GetInstance();
	}

    protected abstract void InactiveMyself();

    protected abstract void Init();

    protected void DealCollision(Collider other)
    {
		// This is stored before the guard, so every contact updates it; GetFlyCurve reads it to
		// choose which side the obstacle flies to.
		m_vtHitPoint = other.ClosestPointOnBounds(transform.position);
		if (m_bTrigger)
        {
            return;
        }
		m_bTrigger = true;
		
        GameMgr.Instance.PlayAudio(EuAudioType.eu_obstacle);
		
		if (m_oPlayer == null)
        {
			return;
		}
        // While any of these four timers runs, the obstacle still flies but the end flag is not
        // set. The other two branches set it, and only the last one clears the flags after one
        // second.
        if (m_oPlayer.m_oToolMgr.fShieldTime > 0f ||
            m_oPlayer.m_oToolMgr.fSharkTime > 0f ||
            m_oPlayer.m_oToolMgr.fReviveShieleTime > 0f ||
            m_oPlayer.m_oToolMgr.fAutoFlyTime > 0f)
        {
            HitFly();
            return;
        } else if (m_oPlayer.ExistCarrier)
        {
            HitFly();
        } else
        {
            HitFly();
		    Invoke("DelayResetFlag", 1f);
		}
		m_oPlayer.SetEndFlag(true);

	}

	void DelayResetFlag()
    {
        m_bCollideFly = false;
        m_bTrigger = false;
	}

    // Update is called once per frame
    protected void Update()
    {
        if (m_bCollideFly)
        {
            // Elapsed seconds go straight in as the curve parameter, so the flight lasts just over
            // one second before the parent is hidden and the flag is cleared.
            float tTime = Time.time - m_fBeginBezierTime;
            m_objParent.transform.position = m_oBaseFlyBezier.GetPointAtTime(tTime);
            if (tTime > 1f)
            {
                m_bCollideFly = false;
                m_objParent.SetActiveRecursively(false);

                m_bTrigger = false;
            }
        }
    }
    private void HitFly()
    {
        // Subclasses that leave this false never fly and never add to m_iBlockObstacleCount.
        if (!m_bCanCollideFly)
        {
            return;
        }

        m_oPlayer.m_iBlockObstacleCount++;

        m_oBaseFlyBezier = GetFlyCurve();
        m_fBeginBezierTime = Time.time;
        m_bCollideFly = true;
    }

    protected virtual Bezier GetFlyCurve()
    {
        int symbol = -1;
        // The sign is +1 when the hit lies on the player's right. With a blend of 0.4 the heading
        // is forward·0.6 + (forward+right)·0.4 = forward + 0.4·right. The end lies twice the slide
        // speed away, 40 lower, and the control point sits midway, 30 higher.
        Vector3 norDir = (m_vtHitPoint - transform.position).normalized;
        if (Vector3.Dot(norDir, m_oPlayer.m_trsfrmRoler.right) > 0f)
        {
            symbol = 1;
        }
        Vector3 tVector1 = (m_oPlayer.m_trsfrmRoler.forward + symbol * m_oPlayer.m_trsfrmRoler.right);
        float per1 = Random.Range(0.3f, 0.5f);
        Vector3 tVector = m_oPlayer.m_trsfrmRoler.forward * (1f - per1) + tVector1 * per1;

        float len = m_oPlayer.m_oControlSlide.m_fSpeed * 2f;

        Vector3 endPoint = m_objParent.transform.position + tVector.normalized * len;
        Vector3 middle = (m_objParent.transform.position + endPoint) * 0.5f;
        middle.y += 30f;
        endPoint.y -= 40f;

        return new Bezier(m_objParent.transform.position, middle, endPoint);

    }


    /// <summary>
    /// Re-enabling turns the collider back on and clears m_bTrigger, so a reused obstacle can react
    /// again.
    /// </summary>
    protected void OnEnable()
    {
        DelayActiveCollider();

    }

    void DelayActiveCollider()
    {
        gameObject.collider.enabled = true;
        m_bTrigger = false;
    }
}
