using UnityEngine;

public class FlurryEvent : MonoBehaviour {	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}	
}
