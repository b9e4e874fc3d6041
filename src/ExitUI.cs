using UnityEngine;

// The exit dialog over the first UI: Yes quits the game, No closes it.
public class ExitUI : UILogic
{
    const int BTN_YES = 930;
    const int BTN_NO = 931;

    void Awake()
    {
        m_euUIType = EuUIType.enum_exit;
        BackUI = EuUIType.enum_first_ui;
        Init(transform.FindChild("BtnYes").gameObject, BTN_YES);
        Init(transform.FindChild("BtnNo").gameObject, BTN_NO);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        if (obj.iSign == BTN_YES) {
            Application.Quit();
        } else {
            CloseToBackUI();
        }
    }
}
