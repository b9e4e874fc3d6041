using UnityEngine;

// The end of a VR run: its coins, score and meters slid; Back leaves VR mode for the start scene's
// first UI.
public class VRModeResultUI : UILogic
{
    const int BTN_BACK = 6010;

    void Awake()
    {
        Player player = Player.GetInstance();
        SetText("txtCoin", player.CoinCount.ToString());
        SetText("txtScore", player.GetScores().ToString());
        SetText("txtMeters", player.m_lCurSlideMeters + "m");
        Init(transform.FindChild("BtnBack").gameObject, BTN_BACK);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        ShiftSceneMgr.g_bVRMode = false;
        UIMgr.Instance.LoadStartScene(EuUIType.enum_first_ui);
    }
}
