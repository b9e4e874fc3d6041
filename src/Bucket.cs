/*
 * Registers as the bucket prop and passes each entering collider's layer to DealProp.
 */
using UnityEngine;

public class Bucket : CBaseTool {

	// Use this for initialization
	void Start () {
        m_euProp = EuProp.eu_prop_bucket;
	}

    void OnTriggerEnter(Collider other)
    {
        DealProp(m_euProp, other.gameObject.layer);
    }
}
