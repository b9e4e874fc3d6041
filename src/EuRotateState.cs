// The way the rider leans; idle is the start value.
public enum EuRotateState
{
    enum_to_idle,
    enum_to_left,
    enum_to_right,
}
