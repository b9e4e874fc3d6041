// A row's special attribute (column 13 of the data tables); 0, a blank cell, is none.
public enum EuAttributeType
{
    eu_free_revive = 1,
    eu_gems_occurrence,
    eu_reduce_all_native_effect_to,
    eu_reduce_slow_down_effect_to,
    eu_scores,
}
