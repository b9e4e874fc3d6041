/// <summary>
/// The run's kind; endless mode draws random pipe batches, and the others load level files.
/// </summary>
public enum EuLevelType
{
    eu_normal_level,
    eu_endless_level,
    eu_special_level_coin,
    eu_special_level_gems,
    eu_vr_level,
}
