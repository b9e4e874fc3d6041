using UnityEngine;

/// <summary>
/// A QTE slide stretch with moving stones: when the player's head reaches its IceFallTrigger the
/// stones rise and fall ("StoneMove"), or in the desert the pumice plays its animation
/// ("PumiceAnim"). Every animated child takes part.
/// </summary>
public class RandomQTESlidePath : MonoBehaviour
{
	private Animation[] m_arrAnim;

	void Awake()
	{
		m_arrAnim = GetComponentsInChildren<Animation>( true );
	}

	public void TriggerStoneMove()
	{
		PlayAll( "StoneMove" );
	}

	public void TriggerPumiceAnim()
	{
		PlayAll( "PumiceAnim" );
	}

	private void PlayAll( string strClip )
	{
		foreach( Animation anim in m_arrAnim )
		{
			anim.Play( strClip );
		}
	}
}
