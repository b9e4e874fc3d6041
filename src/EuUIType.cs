/// <summary>
/// Names each screen; a UILogic sets its own type and the BackUI that closing it returns to.
/// </summary>
public enum EuUIType
{
    enum_first_ui,
    enum_loading_ui,
    enum_select_level,
    enum_entry_level,
    enum_shop_not_currency,
    enum_daily_bonus,
    enum_setting,
    enum_exit,
    enum_vr_no_support_hint,
    enum_pause_ui,
    enum_select_roler,
}
