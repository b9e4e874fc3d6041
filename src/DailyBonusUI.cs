/*
 * Keeps the most recently woken screen in a static Instance and wires its two buttons by sign; any
 * click plays the button sound, signs the bonus only for Take, then closes back.
 */
using UnityEngine;

// The daily bonus: Take gives the day's coins and records today as taken; both buttons close it.
public class DailyBonusUI : UILogic
{
    const int BTN_TAKE = 910;
    const int BTN_BACK = 911;

    static DailyBonusUI _instance;
    public static DailyBonusUI Instance {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        m_euUIType = EuUIType.enum_daily_bonus;
        m_oGameData = CGameDataMgr.Instance;
        Init(transform.FindChild("BtnTake").gameObject, BTN_TAKE);
        Init(transform.FindChild("BtnBack").gameObject, BTN_BACK);
    }

    public override void OnBtnClick(BaseButton obj)
    {
        UISceneAudio.Instance.PlayAudio(EuAudioType.eu_button);
        if (obj.iSign == BTN_TAKE) {
            m_oGameData.SignDailyBonus();
        }
        CloseToBackUI();
    }

    void OnDestroy()
    {
        // The check keeps an older screen's destroy, arriving after a newer one woke, from
        // clearing the newer screen's reference.
        if (_instance == this) {
            _instance = null;
        }
    }
}
