using UnityEngine;

// The hint over the first UI before VR mode: Enter goes into the VR level, Back closes it.
public class VRNoSupportHintUI : UILogic
{
    const int BTN_ENTER = 6001;
    const int BTN_BACK = 6002;

    void Awake()
    {
        m_euUIType = EuUIType.enum_vr_no_support_hint;
        BackUI = EuUIType.enum_first_ui;
        Init(transform.FindChild("BtnEnter").gameObject, BTN_ENTER);
        Init(transform.FindChild("BtnBack").gameObject, BTN_BACK);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        if (obj.iSign == BTN_ENTER) {
            FirstUI.Instance.EnterVR();
        } else {
            UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
            CloseToBackUI();
        }
    }
}
