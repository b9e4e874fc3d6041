// The riders; the value is the row of Data/rolerData and the index of PrefabMgr.GetRolerPrefab.
public enum EuRoler
{
    eu_roler_man,
    eu_roler_boy,
    eu_roler_girl,
    eu_roler_oldman,
    eu_roler_penguin,
    eu_roler_alpaca,
    eu_roler_refrigerator,
}
