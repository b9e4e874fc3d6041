// The scenery theme; the endless obstacle pools and table columns number them city 1 to glacier 4.
public enum EuSceneType
{
    eu_scene_city = 1,
    eu_scene_forest = 2,
    eu_scene_desert = 3,
    eu_scene_glacier_jokul = 4,
}
