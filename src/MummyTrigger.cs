/*
 * Resets the animation to originalState on enable, and plays mummyRun at double speed when a
 * player-layer collider enters while mummyRun is idle.
 */
using UnityEngine;

public class MummyTrigger : MonoBehaviour 
{
	string mummyRun = "mummyRun";
	void Start()
	{
		animation[mummyRun].speed = 2 ;
	}
	void OnEnable()
	{
		animation.Play("originalState") ;
	}
	void OnDestroy()
	{
		animation[mummyRun].time = 0 ;
	}
	void OnTriggerEnter (Collider other) 
	{ 
		if(other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer && false == animation.IsPlaying(mummyRun) )
		{
			animation.Play(mummyRun) ;
			Debug.Log("[scene] mummy rises") ;
		}		
	}
}
