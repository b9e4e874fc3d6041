// Each value's sound is Audio/<name without eu_> (CommonData.GetAudioPath).
public enum EuAudioType
{
    eu_main_background,
    eu_button,
    eu_debuff,
    eu_door,
    eu_enter_water,
    eu_fall_water,
    eu_loop_pillar,
    eu_mask,
    eu_obstacle,
    eu_pillar,
}
