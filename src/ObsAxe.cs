/*
 * Axe obstacle whose animation runs at half speed. A rider touching its trigger goes through
 * DealCollision, and it leaves play by disabling its collider while staying visible.
 */
using UnityEngine;

public class ObsAxe : BaseObstacle
{
	void Awake()
	{
		animation["AnimAxe"].speed = 0.5f;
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
			DealCollision( other );
       	}
    }
	
	protected override void InactiveMyself( )
	{
		Collider oColl = gameObject.GetComponent<Collider>( );
		if( oColl != null )
		{
			oColl.enabled = false;
		}
	}
}
