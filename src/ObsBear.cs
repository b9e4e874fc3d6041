/*
 * Bear obstacle reacting to the rider through a trigger; it records its world position on first
 * contact so ResetPos can put it back, and hides its whole hierarchy when taken out of play.
 */
using UnityEngine;

public class ObsBear : BaseObstacle
{
	// 记录初始位置
	private Vector3 m_vtPos;
	private bool m_bRecordPos = false;
	
	void Awake()
	{
	}
	
	// 恢复初始位置
	private void ResetPos()
	{
		m_bRecordPos = false;
		
		transform.position = m_vtPos;
	}

    protected override void Init( )
	{
		m_objParent = gameObject;
		m_bCanCollideFly = true;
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
}
