/*
 * Handles the settings screen's four buttons, which Awake finds by child name and tags with fixed
 * signs. The two steering buttons store the mode through SetGravityControl, the guide button sets
 * the static flag that replays the level-1 guides, and Back calls CloseToBackUI.
 */
using UnityEngine;

// The settings: steering by tilt (the default) or by the touch buttons, a replay of the level-1
// guides, and back.
public class SettingUI : UILogic
{
    const int BTN_TILT = 900;
    const int BTN_BUTTONS = 901;
    const int BTN_GUIDE = 902;
    const int BTN_BACK = 903;

    static SettingUI _instance;
    public static SettingUI Instance {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_setting;
        m_oGameData = CGameDataMgr.Instance;
        Init(transform.FindChild("BtnTilt").gameObject, BTN_TILT);
        Init(transform.FindChild("BtnButtons").gameObject, BTN_BUTTONS);
        Init(transform.FindChild("BtnGuide").gameObject, BTN_GUIDE);
        Init(transform.FindChild("BtnBack").gameObject, BTN_BACK);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        switch (obj.iSign) {
            case BTN_TILT:
            case BTN_BUTTONS:
                // Both steering buttons share one call: tilt passes true and the touch buttons
                // pass false.
                m_oGameData.SetGravityControl(obj.iSign == BTN_TILT);
                break;
            case BTN_GUIDE:
                // The next level-1 run replays the guides.
                SubTutorial.g_bGuidInOneLevel = true;
                Debug.Log("[setting] level-1 guides on");
                break;
            case BTN_BACK:
                CloseToBackUI();
                break;
        }
    }

    void OnDestroy()
    {
        // Only clears the static if it still points here, so destroying an older screen after a
        // newer one's Awake leaves the newer one registered.
        if (_instance == this) {
            _instance = null;
        }
    }
}
