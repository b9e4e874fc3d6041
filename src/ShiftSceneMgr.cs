using UnityEngine;

// The shift scene's manager: FirstUI and the level's entry screen set where the shift scene leads
// and whether VR is on; on start it loads that scene.
public class ShiftSceneMgr : MonoBehaviour
{
    public static bool g_bVRMode;
    public static EuToSceneType g_euToSceneType;

    void Start()
    {
        Debug.Log(string.Format("[shift] to {0}, VR {1}", g_euToSceneType, g_bVRMode));
        switch (g_euToSceneType) {
            case EuToSceneType.eu_game_scene:
            case EuToSceneType.eu_vr_scene:
                Application.LoadLevel(CommonData.GAME_SCENE_NAME);
                break;
        }
    }
}
