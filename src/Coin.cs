using UnityEngine;

/// <summary>
/// Pickup that hands the coin prop and the hitting layer to DealProp, as Bucket does.
/// </summary>
public class Coin : CBaseTool {

	void Start () {
        m_euProp = EuProp.eu_prop_coin;
	}

    void OnTriggerEnter(Collider other)
    {
        DealProp(m_euProp, other.gameObject.layer);
    }
}
