using UnityEngine;

// The shift scene's manager: FirstUI sets where the shift scene leads and whether VR is on.
public class ShiftSceneMgr : MonoBehaviour
{
    public static bool g_bVRMode;
    public static EuToSceneType g_euToSceneType;
}
