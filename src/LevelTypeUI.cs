using UnityEngine;

// The screen of endless mode and of the special levels. Over the run it shows the run's figures
// with its pause button; at the end it comes up again without the pause button, in place of the
// run's one, banks the run's coins and diamonds and leads back to the level list.
public abstract class LevelTypeUI : UILogic
{
    const int BTN_PAUSE = 820;
    const int BTN_LEVEL_LIST = 821;

    static LevelTypeUI g_oShown;

    protected void InitScreen(bool bShowPauseBtn)
    {
        if (g_oShown != null) {
            Destroy(g_oShown.gameObject);
        }
        g_oShown = this;
        GameObject objPause = transform.FindChild("BtnPause").gameObject;
        objPause.SetActive(bShowPauseBtn);
        Init(objPause, BTN_PAUSE);
        GameObject objLevelList = transform.FindChild("BtnLevelList").gameObject;
        objLevelList.SetActive(!bShowPauseBtn);
        Init(objLevelList, BTN_LEVEL_LIST);
        if (!bShowPauseBtn) {
            Player player = Player.GetInstance();
            CGameDataMgr.Instance.AddCoinAndDiamond(player.CoinCount, player.m_iDiamondsCount);
            ShowFigures(player);
        }
    }

    protected abstract void ShowFigures(Player player);

    void Update()
    {
        ShowFigures(Player.GetInstance());
    }

    public override void OnBtnClick(BaseButton obj)
    {
        if (obj.iSign == BTN_PAUSE) {
            GameControlUI.Instance.Pause();
            return;
        }
        UIMgr.Instance.LoadStartScene(EuUIType.enum_select_level);
    }

    void OnDestroy()
    {
        if (g_oShown == this) {
            g_oShown = null;
        }
    }
}
