/*
 * Doubles the playback speed of this object's idle animation on Awake.
 */
using UnityEngine;

public class ManAnimSpeed : MonoBehaviour {
	void Awake () {
		animation["idle"].speed = 2.0f;		
	}
}
