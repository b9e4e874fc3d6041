using UnityEngine;

// The endless mode's screen: the distance slid, the score and the coins. At the end of the run it
// shows without its pause button.
public class EndlessModeUI : LevelTypeUI
{
    public static bool m_bShowPauseBtn = true;

    void Awake()
    {
        InitScreen(m_bShowPauseBtn);
    }

    protected override void ShowFigures(Player player)
    {
        SetText("txtDistance", player.m_lCurSlideMeters);
        SetText("txtScore", player.GetScores());
        SetText("txtCoin", player.CoinCount);
    }
}
