// Constants and names shared by the game's parts.
public static class CommonData
{
    public const string START_SCENE_NAME = "StartScene";
    public const string SHIFT_SCENE_NAME = "ShiftScene";
    public const string GAME_SCENE_NAME = "GameScene";
    public const string UI_ROOT_NAME = "UIRoot";

    public const int MAX_ENERGY = 5;
    // The coins of a day's bonus.
    public const int DAILY_BONUS_COIN = 100;
    // Seconds for one energy point to come back.
    public const int ENERGY_RECOVER_SECONDS = 300;

    // Seconds the harmful tools last; a rider's or accessory's attribute can shorten them.
    public static float TOOL_TIME_SPEEDDOWN = 5f;
    public static float TOOL_TIME_REVERSE_CONTROL = 5f;

    // Pipe prefabs by EuPipeNum (the layout's pipe id): the start platform, then piece k at id k+1,
    // as PipePool.Push restores the name "NewComponent{id-1}".
    public static string[] arrPipePartName = {
        "Pipe/ComponentStartPoint", "Pipe/NewComponent0", "Pipe/NewComponent1", "Pipe/NewComponent2",
        "Pipe/NewComponent3", "Pipe/NewComponent4", "Pipe/NewComponent5", "Pipe/NewComponent6",
        "Pipe/NewComponent7", "Pipe/NewComponent8", "Pipe/NewComponent9", "Pipe/NewComponent10",
        "Pipe/NewComponent11", "Pipe/NewComponent12", "Pipe/NewComponent13", "Pipe/NewComponent14",
        "Pipe/NewComponent15", "Pipe/NewComponent16", "Pipe/NewComponent17", "Pipe/NewComponent18",
        "Pipe/NewComponent19", "Pipe/NewComponent20", "Pipe/NewComponent21", "Pipe/NewComponent22",
        "Pipe/NewComponent23", "Pipe/NewComponent24" };
    // Meters a rider covers in each piece, by pipe id; the fly and jump QTE pieces (17, 18) reach
    // over their gap.
    public static int[] arrLength = { 0, 40, 40, 40, 40, 40, 31, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 70, 70, 40, 40, 40, 40, 40, 40, 40 };
    // Raycasts onto the pipe bodies, which lie on layer 9.
    public const int layerMaskPipeBody = 1 << 9;
    // The speed the fly QTE's ready push holds the rider at on the ramp, near the riders' top speeds.
    public const int QTE_READY_MAX_SPEED = 50;
    // Prop prefabs by EuProp, the prop ids of PropPrefabMgr; arrToolMaterial names each prop's
    // material, by which the tool exporter tells the props apart.
    public static string[] m_strPropPath = {
        "Prop/coin", "Prop/speedUp", "Prop/speedDown", "Prop/magnet", "Prop/doubleCoin", "Prop/reverse",
        "Prop/shark", "Prop/shield", "Prop/pumice", "Prop/bucket", "Prop/diamond", "Prop/debris", "Prop/autoFly" };
    public static string[] arrToolMaterial = {
        "coin", "speedUp", "speedDown", "magnet", "doubleCoin", "reverse", "shark", "shield", "pumice",
        "bucket", "diamond", "debris", "autoFly" };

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
