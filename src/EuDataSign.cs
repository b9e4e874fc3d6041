// DataAdjust's button signs; the value labels' signs run consecutively from eu_min_speed, in the
// order of its label list, and none is 0 (0 means no label picked).
public enum EuDataSign
{
    eu_start,
    eu_add,
    eu_sub,
    eu_back,
    eu_min_speed,
    eu_normal_speed,
    eu_max_speed,
    eu_time_factor,
    eu_min_rotate_ace,
    eu_max_rotate_ace,
    eu_run_ace,
    eu_init_ace,
    eu_down_force,
}
