public enum EuToSceneType
{
    eu_start_scene,
    eu_game_scene,
    eu_vr_scene,
}
