using UnityEngine;

// The coin and gem levels' screen: the coins and diamonds collected. At the end of the run it
// shows without its pause button.
public class SpecialLevelUI : LevelTypeUI
{
    public static bool m_bShowPauseBtn = true;

    void Awake()
    {
        InitScreen(m_bShowPauseBtn);
    }

    protected override void ShowFigures(Player player)
    {
        SetText("txtCoin", player.CoinCount);
        SetText("txtDiamond", player.m_iDiamondsCount);
    }
}
