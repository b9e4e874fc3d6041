// Stand-in for the ad SDK: it logs each call and shows no ad.
using UnityEngine;

public class Adunion4Unity
{
    static Adunion4Unity g_oInstance = new Adunion4Unity();
    public static Adunion4Unity Instance { get { return g_oInstance; } }

    public void ShowFullScreenAd(string slot) { Debug.Log("[ad] ShowFullScreenAd " + slot + " (no ad shown)"); }
}
