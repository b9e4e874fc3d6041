// Vehicles, three levels each: the value is (vehicle index - 1) * 3 + level - 1, the row of
// Data/carrierData (PrefabMgr.GetCarrier's order: swim ring, surfboard, pan, raft, shell, fish).
public enum EuCarrier
{
    eu_pan_1 = 6,
    eu_pan_2,
    eu_pan_3,
    eu_fish_1 = 15,
    eu_fish_2,
    eu_fish_3,
    // Player's "no vehicle" index 6, past the 18 rows.
    eu_carrier_none = 18,
}
