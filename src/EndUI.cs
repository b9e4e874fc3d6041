using UnityEngine;

// The end screen of a normal level: the run's coins go to the player's, and its score and slide
// time are kept where they beat the level's best.
public class EndUI : UILogic
{
    void Awake()
    {
        m_oGameData = CGameDataMgr.Instance;
        Player player = Player.GetInstance();
        m_oGameData.SaveLevelResult(SelectLevelUI.g_SelectLevelId - 1, player.GetScores(),
            (int)CalculateTime.GetInstance().m_fCurSlideTime, player.CoinCount);
    }
}
