// Constants and names shared by the game's parts.
public static class CommonData
{
    public const string START_SCENE_NAME = "StartScene";
    public const string SHIFT_SCENE_NAME = "ShiftScene";
    public const string UI_ROOT_NAME = "UIRoot";

    public const int MAX_ENERGY = 5;
    // Seconds for one energy point to come back.
    public const int ENERGY_RECOVER_SECONDS = 300;

    // The VR mode's levels, by VR level index; level IDs count from 1.
    static readonly int[] VR_MODE_LEVEL_ID = { 1, 2, 3 };

    public static int GetVRModeLevelID(int iVRLevelIndex)
    {
        return VR_MODE_LEVEL_ID[iVRLevelIndex];
    }

    public static string GetAudioPath(EuAudioType euAudio)
    {
        return "Audio/" + euAudio.ToString().Substring(3);
    }
}
