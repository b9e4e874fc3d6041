public enum EuToSceneType
{
    eu_vr_scene,
}
