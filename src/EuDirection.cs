// The slope under the rider.
public enum EuDirection
{
    enum_direction_normal,
    enum_direction_up,
    enum_direction_down,
}
