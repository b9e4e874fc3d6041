using UnityEngine;

// Offered after a death once the tutorial is done: Revive puts the rider back into the pipe it
// fell from; Give up ends the run on the level type's end screen.
public class ReviveUI : UILogic
{
    const int BTN_REVIVE = 810;
    const int BTN_GIVE_UP = 811;

    void Awake()
    {
        Init(transform.FindChild("BtnRevive").gameObject, BTN_REVIVE);
        Init(transform.FindChild("BtnGiveUp").gameObject, BTN_GIVE_UP);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        Destroy(gameObject);
        if (obj.iSign == BTN_REVIVE) {
            GameMgr.Instance.Revive();
        } else {
            Player.GetInstance().DelayShowEndUI();
        }
    }
}
