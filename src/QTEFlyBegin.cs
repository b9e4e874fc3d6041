/*
 * Tells the Player a fly QTE begins when a player-layer collider enters, ignoring VRTrigger.
 */
using UnityEngine;

public class QTEFlyBegin : MonoBehaviour
{

	void OnTriggerEnter(Collider other)
	{
		if (other.name.Equals("VRTrigger"))
		{
			return;
		}

		if (other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer)
		{
			Player.GetInstance().QTEFlyBeginFlag(this.collider);
		}
	}
}
