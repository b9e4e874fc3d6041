// The main tutorial's steps in the order they are taught; eu_finish follows the last one.
public enum EuTutorialTask
{
    eu_enter_level,
    eu_to_leftrotate,
    eu_to_rightrotate,
    eu_to_leftavoid,
    eu_use_shield_tool,
    eu_finish,
}
