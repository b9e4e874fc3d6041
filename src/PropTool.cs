using UnityEngine;

/// <summary>
/// Pickup of a tool whose kind is only its m_euProp, set in its prefab (speed up, speed down,
/// magnet, double coin, reverse, shark, shield, diamond, the glider): it hands the prop and the
/// hitting layer to DealProp, as Coin and Bucket do.
/// </summary>
public class PropTool : CBaseTool {

    void OnTriggerEnter(Collider other)
    {
        DealProp(m_euProp, other.gameObject.layer);
    }
}
