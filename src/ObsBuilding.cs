/*
 * Building obstacle hit by solid collision rather than a trigger; it never flies off and only
 * loses its collider when taken out of play.
 */
using UnityEngine;

public class ObsBuilding : BaseObstacle
{
    protected override void Init( )
	{
		m_objParent = gameObject;
		m_bCanCollideFly = false;
    }

    void OnCollisionEnter( Collision other )
	{
		if( other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer )
		{
			DealCollision( other.collider );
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
