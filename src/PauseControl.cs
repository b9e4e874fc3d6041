using UnityEngine;

// What the pause dialog does to the run. Whoever opens the dialog has set the run to pause and
// stopped time; Resume closes the dialog and lets the run go on, Quit leaves the run for the start
// scene's level list.
public class PauseControl
{
    GameMgr m_oGameMgr = GameMgr.Instance;

    // The effects (the looping laser and rolling pillar among them) would go on over the dialog;
    // the music stays.
    public void StopPlayingSfc()
    {
        foreach (EuAudioType euAudio in System.Enum.GetValues(typeof(EuAudioType))) {
            if (euAudio != EuAudioType.eu_main_background) {
                m_oGameMgr.StopAudio(euAudio);
            }
        }
    }

    public void DealResume(Transform trsPauseUI)
    {
        Object.Destroy(trsPauseUI.gameObject);
        Time.timeScale = 1f;
        m_oGameMgr.m_euGameState = EU_GAME_STATE.enum_game_state_running;
    }

    public void DealQuit()
    {
        Time.timeScale = 1f;
        UIMgr.Instance.LoadStartScene(EuUIType.enum_select_level);
    }
}
