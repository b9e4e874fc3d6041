/*
 * Barricade obstacle knocked away by the rider. The first trigger contact records its world
 * position so ResetPos can restore it, and its fly-away path is a Bezier that bows upward and then
 * drops ahead of the rider.
 */
using UnityEngine;

public class ObsBarricade : BaseObstacle
{
	// 记录初始位置
	private Vector3 m_vtPos;
	private bool m_bRecordPos = false;

    protected override void Init( )
	{
		m_objParent = gameObject;
		m_bCanCollideFly = true;
    }
	
    void OnEnable( )
	{
		base.OnEnable();
	}
	
	// 恢复初始位置
	private void ResetPos()
	{
		m_bRecordPos = false;
		
		transform.position = m_vtPos;
	}

    //Trigger碰撞------
    void OnTriggerEnter( Collider other )
	{
        if( other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer )
		{
			if( !m_bRecordPos )
			{
				m_vtPos = transform.position;
				m_bRecordPos = true;
			}
			
			DealCollision( other );
       	}
    }
	
	protected override void InactiveMyself( )
	{
		gameObject.SetActiveRecursively( false );
	}

    // 获取飞行的轨迹
    protected override Bezier GetFlyCurve()
    {
        // Whole-second parity picks the side: even seconds fly right, odd seconds left. With fRate
        // 0.4, dirMove is forward plus 0.4 of right, and the end lands twice the slide speed away
        // and 40 lower, with the middle control raised 30.
        int flag = (int)Time.time % 2 == 0 ? 1 : -1;
        Vector3 dir = m_oPlayer.m_trsfrmRoler.forward + m_oPlayer.m_trsfrmRoler.right * flag;
        float fRate = Random.Range(0.3f, 0.5f);
        Vector3 dirMove = m_oPlayer.m_trsfrmRoler.forward * (1 - fRate) + dir * fRate;
        float destLength = m_oPlayer.m_oControlSlide.m_fSpeed * 2.0f;
        Vector3 pos3 = m_objParent.transform.position + dirMove.normalized * destLength;
        Vector3 pos2 = (m_objParent.transform.position + pos3) * 0.5f;

        pos2.y += 30.0f;
        pos3.y -= 40.0f;

        return new Bezier(m_objParent.transform.position, pos2, pos3);
    }
}
