/*
 * Sets up the start scene's UI. Start reads the static g_euShowUIType to choose which screen to
 * show, plays background music except in loading mode, and starts a once-per-second energy
 * recovery tick. In loading mode it shows the loading UI and calls DelayActiveFirstUI after a
 * clamped delay, while Update moves the loading bar. DelayActiveFirstUI then switches to the first
 * UI, shows ads and may open the daily bonus through OpenDailyBonus.
 */
using UnityEngine;
using System.Collections;

public class StartSceneGameMgr : MonoBehaviour
{
	// 開場Fake Loading
	private const float FAKE_LOAD_TIME = 5.0f;
	private CGameDataMgr m_oGameData;
	/// <summary>
	/// Seconds left on the loading screen. Only the loading case sets it; in the other cases it
	/// starts at zero and goes negative, so Update never moves the bar.
	/// </summary>
	private float m_fRemainTime;
	private LoadingUI m_oLoadingUI;
	/// <summary>
	/// Static, so it keeps its value across scene loads. When set, it lets the daily bonus open
	/// even on the first launch.
	/// </summary>
	public static bool bShowDailyBonus;
	
    /// <summary>
    /// Static and read once in Start to pick the screen shown when this scene loads.
    /// </summary>
    public static EuUIType g_euShowUIType = EuUIType.enum_first_ui;
	
	void DelayActiveFirstUI()
	{
		m_oGameData.StatisticsOnceWithFlurry();
		UIMgr oUIMgr = UIMgr.Instance;
		oUIMgr.InactiveLoadingUI();		
		oUIMgr.m_euTopUI = EuUIType.enum_first_ui;
        oUIMgr.ActiveFirstUI();

	    UISceneAudio.Instance.PlayAudio(EuAudioType.eu_main_background);

        Debug.Log("+++ StartSceneGameMgr.DelayActiveFirstUI()");
        Adunion4Unity.Instance.ShowFullScreenAd("10");
        Debug.Log("+++ 111");
        Platform.ShowFullScreenSmall();
        Debug.Log("+++ 222");
        OpenDailyBonus();
        Debug.Log("+++ 333");
        m_oGameData.InitSpecialLevelData();
        Debug.Log("+++ over");
	}

    /// <summary>
    /// The daily bonus opens only when the network is reachable, today's reward has not been
    /// claimed, and this is not the first launch or bShowDailyBonus is set.
    /// </summary>
    private void OpenDailyBonus()
    {
        UIMgr oUIMgr = UIMgr.Instance;
        if (Platform.IsNetworkAccess())	// 每日登入獎勵
        {
            Debug.Log("+++ 001");
            m_oGameData.InitDailyBonus();
            Debug.Log("+++ 002");
            if (!m_oGameData.IsSignComplete()) // 今天還未領
            {
                if (!m_oGameData.IsFirstOpenGame || bShowDailyBonus)
                {
                    oUIMgr.m_euTopUI = EuUIType.enum_daily_bonus;
                    oUIMgr.ActiveDailyBonusUI();
                    // Closing the daily bonus returns to the first UI.
                    DailyBonusUI.Instance.BackUI = EuUIType.enum_first_ui;
                }
            }
        }
    }

    void Start()
    {
        bool bDelayInvoke = true;
        UIMgr oUIMgr = UIMgr.Instance;
        oUIMgr.InitUIParent();
        m_oGameData = CGameDataMgr.Instance;
        switch(g_euShowUIType)
        {
            case EuUIType.enum_first_ui:
                oUIMgr.m_euTopUI = EuUIType.enum_first_ui;
                oUIMgr.ActiveFirstUI();
                if (bShowDailyBonus)
                {
                    OpenDailyBonus();
                    // Cleared after use, so a later load of this scene does not open the bonus
                    // again.
                    bShowDailyBonus = false;
                }
                break;
            case EuUIType.enum_select_level:
                oUIMgr.m_euTopUI = EuUIType.enum_select_level;
                oUIMgr.ActiveSelectLevelUI();		
                break;
            case EuUIType.enum_loading_ui:
                oUIMgr.ActiveLoadingUI();
                m_fRemainTime = Platform.GetTimeLeft();
                // The delay is kept between 2 and 5 seconds. For example, 7 becomes 5, 1 becomes
                // 2, and 3.5 stays 3.5.
                m_fRemainTime = Mathf.Clamp(m_fRemainTime, FAKE_LOAD_TIME - 3, FAKE_LOAD_TIME);
                Invoke("DelayActiveFirstUI", m_fRemainTime);
                bDelayInvoke = false;
                Invoke("HideFakeloading", 0.1f);
                break;
            
            case EuUIType.enum_shop_not_currency:
                oUIMgr.m_euTopUI = EuUIType.enum_shop_not_currency;                
                oUIMgr.ActiveShopUI();
                ShopUI.Instance.BackUI = EuUIType.enum_select_level;
                break;
            case EuUIType.enum_entry_level:
                if(!m_oGameData.IsFinishTutorial())
                {
                    oUIMgr.m_euTopUI = EuUIType.enum_select_level;
                    oUIMgr.ActiveSelectLevelUI();
                }
                else
                {
                    oUIMgr.ActiveSelectLevelUI();                 
                    // The selected level id goes up by one, for example from 4 to 5, before the
                    // entry UI opens over the select-level screen.
                    SelectLevelUI.g_SelectLevelId++;
                    oUIMgr.m_euTopUI = EuUIType.enum_entry_level;
                    oUIMgr.ActiveEntryLevelUI();
                    EntryLevelUI.m_bPlayScaleAnim = true;
                    EntryLevelUI.Instance.BackUI = EuUIType.enum_select_level;
                }
                break;
        }
        // This is fetched after the switch. That is enough because Start runs before the first
        // Update, which uses it.
        m_oLoadingUI = LoadingUI.Instance;

        if (g_euShowUIType != EuUIType.enum_loading_ui)
        {
            UISceneAudio.Instance.PlayAudio(EuAudioType.eu_main_background);
        }
        // m_oGameData.RecoveryEnergy is called every second, starting one second from now.
        InvokeRepeating("RecoveryEnergy", 1.0f, 1.0f);
    }

    IEnumerator EndFackLoading()
    {
        while(true)
        {
            if (Platform.GetTimeLeft() > 0)
                yield return null;

            Platform.m_bEndFakeLoading           = true;
            Platform.HideFakeLoading();
            yield break;
        }

    }

    void HideFakeloading()
    {
        Platform.HideFakeLoading();
    }

    private void RecoveryEnergy()
    {
        if (m_oGameData != null)
            m_oGameData.RecoveryEnergy();
    }

    void Update()
    {
        m_fRemainTime -= Time.deltaTime;
        if(m_fRemainTime >= 0f)
        {
            // Progress counts up from the full 5 seconds. With 3.5 seconds left, the bar is at (5
            // - 3.5) / 5 = 0.3, so a clamped start below 5 begins partway along.
            float fPercent = (FAKE_LOAD_TIME - m_fRemainTime) / FAKE_LOAD_TIME;
            m_oLoadingUI.SetFollowPos(fPercent);
        }

    }
}
