// The run's states in the order a run goes through them: the rider runs up (idle), the countdown
// (prepare, then countdown), the slide (running, with pause), and the end.
public enum EU_GAME_STATE
{
    enum_game_state_idle,
    enum_game_state_prepare,
    enum_game_state_countdown,
    enum_game_state_running,
    enum_game_state_pause,
    enum_game_state_end,
}
