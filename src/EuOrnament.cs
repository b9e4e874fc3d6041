// Accessories, three levels each: the value is (accessory index - 1) * 3 + level - 1, the row of
// Data/ornamentData (PrefabMgr.GetOrnament's order: wing, shark fin, feet, gold bag, cape, hat, hair).
public enum EuOrnament
{
    eu_wing_1 = 0,
    eu_shark_fin_1 = 3,
    eu_feets_1 = 6,
    eu_feets_2,
    eu_feets_3,
    eu_gold_bag_1 = 9,
    eu_magic_cloak_1 = 12,
    eu_hat_1 = 15,
    eu_hair_1 = 18,
    // Player's "no accessory" index 7, past the 21 rows.
    eu_ornment_none = 21,
}
