// Stand-in for the phone's native platform layer (feature view, full-screen ads, more games,
// the fake loading splash, the network check, the device model): each call is logged and gives
// the plain answer. The network check, the splash time left and the phone model are settings
// the host can change. It never reports a purchase or a paid state.
using UnityEngine;

public static class Platform
{
    /// <summary>Host settings.</summary>
    public static bool g_bNetworkAccess = true;
    public static float g_fTimeLeft = 3f;
    public static string g_strPhoneModel = "phone";
    // Set by the host to stand for a small full-screen ad that is up.
    public static bool g_bFullScreenSmallShowing;

    public static bool m_bEndFakeLoading;

    static void Log(string call) { Debug.Log("[platform] " + call); }

    public static void ShowFeatureView() { Log("ShowFeatureView"); }
    public static void HideFeatureView() { Log("HideFeatureView"); }
    public static void ShowMoreGames() { Log("ShowMoreGames"); }
    public static void HideFakeLoading() { Log("HideFakeLoading"); }

    // No ad is shown, so the small full-screen ad never is either.
    public static void ShowFullScreenSmall() { Log("ShowFullScreenSmall"); }
    public static bool IsFullScreenSmallShowing() { return g_bFullScreenSmallShowing; }
    public static void HideFullScreenSmall() { Log("HideFullScreenSmall"); g_bFullScreenSmallShowing = false; }

    public static bool IsNetworkAccess() { Log("IsNetworkAccess " + g_bNetworkAccess); return g_bNetworkAccess; }
    public static float GetTimeLeft() { return g_fTimeLeft; }
    public static string GetPhoneModel() { return g_strPhoneModel; }

    // The analytics report of how a run ended.
    public static void FlurryDieType(string strType) { Log("FlurryDieType " + strType); }
}
