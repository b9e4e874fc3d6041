/*
 * Plays the closing clip whenever enabled; when an element-layer collider enters, plays the
 * opening clip at the double speed set in Start plus a door sound, unless it is already opening.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {
	string openDoorAnim = "doorAnim";
	
	void Start () 
	{
		this.animation[openDoorAnim].speed = 2;
	}
	
	void OnEnable()
	{
		this.animation.Play("doorCloseAnim");
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == (int)EuPhysicLayer.eu_physic_elemnet && !this.animation.IsPlaying(openDoorAnim))
		{
			this.animation.Play(openDoorAnim);
			
			GameMgr.Instance.PlayAudio(EuAudioType.eu_door);
			Debug.Log("[scene] door opens");
		}
	}
}
