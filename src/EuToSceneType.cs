/// <summary>
/// Target scene, VR or game; eu_vr_scene is 0, an unset field's default.
/// </summary>
public enum EuToSceneType
{
    eu_vr_scene,
    eu_game_scene,
}
