using UnityEngine;

/// <summary>
/// Placeholder with no behaviour. Its Start and Update are empty.
/// </summary>
public class QTEFlyReady : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
