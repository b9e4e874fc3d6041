// How the speed eases after a slope ends; normal (0) is the start value, ControlSlide never sets one.
public enum EuSpeedAdjust
{
    enum_adjust_normal = 0,
    enum_adjust_increase,
    enum_adjust_decrease,
}
