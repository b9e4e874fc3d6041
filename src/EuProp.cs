// Props (tools) by the ids of PropPrefabMgr and CommonData.m_strPropPath; the default is no prop.
public enum EuProp
{
    eu_prop_default = -1,
    eu_prop_coin = 0,
    eu_prop_speedup = 1,
    eu_prop_speeddown = 2,
    eu_prop_magnet = 3,
    eu_prop_double_coin = 4,
    eu_prop_reverse = 5,
    eu_prop_shark = 6,
    eu_prop_shield = 7,
    eu_prop_bucket = 9,
    eu_prop_diamond = 10,
    eu_prop_auto_fly = 12,
}
