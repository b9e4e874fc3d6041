// The cape's animations; the values index CapeAnim's clip names, eu_default (none yet) lies outside.
public enum EuCapeAnim
{
    eu_default = -1,
    eu_run = 0,
    eu_sit_from_run = 1,
    eu_trip = 2,
    eu_normal_flutter = 3,
}
