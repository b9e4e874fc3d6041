using UnityEngine;

/// <summary>
/// Pickup that hands the coin prop and the hitting layer to DealProp, as Bucket does. While the
/// magnet lasts, a coin near the rider flies to the magnet.
/// </summary>
public class Coin : CBaseTool {

    // How near the magnet a coin must be to be drawn in.
    const float MAGNET_RANGE = 10f;

    bool m_bDrawn;

	void Start () {
        m_euProp = EuProp.eu_prop_coin;
	}

    new void Update()
    {
        base.Update();
        Player player = Player.GetInstance();
        bool bDraw = player != null && player.m_oToolMgr.fMagnetTime > 0f
            && Vector3.Distance(transform.position, player.GetMagnetPos()) < MAGNET_RANGE;
        if (bDraw && !m_bDrawn) {
            Debug.Log("[game] the magnet draws a coin in");
        }
        m_bDrawn = bDraw;
        if (bDraw) {
            transform.position = Vector3.Lerp(transform.position, player.GetMagnetPos(), 10f * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        DealProp(m_euProp, other.gameObject.layer);
    }
}
