using UnityEngine;

// The end screen of a normal level: the run's coins, score and slide time, and the level's tasks
// the run met. The coins go to the player's, the score and time are kept where they beat the
// level's best, and the tasks met are recorded. It leads back to the level list, or on to the next
// level's entry screen.
public class EndUI : UILogic
{
    const int BTN_LEVEL_LIST = 800;
    const int BTN_NEXT = 801;

    void Awake()
    {
        m_oGameData = CGameDataMgr.Instance;
        Player player = Player.GetInstance();
        int iLevelIndex = SelectLevelUI.g_SelectLevelId - 1;
        int iTime = (int)CalculateTime.GetInstance().m_fCurSlideTime;
        LevelTask oLevelTask = UIMgr.Instance.m_oLevelTaskMgr.GetLevelTaskInfo(iLevelIndex);
        int iTaskState = oLevelTask.GetTaskState(player.CoinCount, player.GetScores(), player.MaxComboCount, iTime, player.m_bArriveTerminal);
        m_oGameData.SaveLevelResult(iLevelIndex, player.GetScores(), iTime, player.m_bArriveTerminal, player.CoinCount, iTaskState);

        SetText("txtCoin", player.CoinCount.ToString());
        SetText("txtScore", player.GetScores().ToString());
        SetText("txtTime", string.Format("{0:00}:{1:00}", iTime / 60, iTime % 60));
        string[] arrDescribe = { oLevelTask.GetTaskDescribe_1(), oLevelTask.GetTaskDescribe_2(), oLevelTask.GetTaskDescribe_3() };
        for (int i = 0; i < 3; i++) {
            SetText("txtTask" + (i + 1), arrDescribe[i]);
            transform.FindChild("star" + (i + 1)).GetComponent<UISprite>().spriteName = (iTaskState & (1 << i)) != 0 ? "xingxing_liang" : "xingxing_kong";
        }
        Init(transform.FindChild("BtnLevelList").gameObject, BTN_LEVEL_LIST);
        GameObject objNext = transform.FindChild("BtnNext").gameObject;
        Init(objNext, BTN_NEXT);
        // The last level has no next one.
        objNext.SetActive(SelectLevelUI.g_SelectLevelId < SelectLevelUI.LevelCount);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        UIMgr.Instance.LoadStartScene(obj.iSign == BTN_NEXT ? EuUIType.enum_entry_level : EuUIType.enum_select_level);
    }
}
