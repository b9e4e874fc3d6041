/// <summary>
/// Three phone configurations; eu_config_normal is 0, the default of an unset field.
/// </summary>
public enum EuPhoneConfiguration
{
    eu_config_normal,
    eu_config_lower,
    eu_config_smallphone,
}
