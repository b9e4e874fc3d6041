/*
 * Each test sets player prefs and the game's statics, loads the start scene with a requested UI
 * type, then advances engine time with Run. It then checks which screen is up, the screen on top,
 * each screen's back target, the music and stored values. Every value is set before Load, and
 * GameTest resets statics and the engine for each test.
 */
using System;
using UnityEngine;
using Xunit;

public class StartSceneTests : GameTest
{
    /// <summary>
    /// The requested UI type is stored before the level loads, so the new scene opens on that path.
    /// </summary>
    static void Load(EuUIType euUI)
    {
        StartSceneGameMgr.g_euShowUIType = euUI;
        Application.LoadLevel(CommonData.START_SCENE_NAME);
    }

    static void FinishTutorial() { PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish); }

    /// <summary>
    /// The first AudioSource on the scene audio object carries the background music that the tests
    /// inspect.
    /// </summary>
    static AudioSource Music() { return UISceneAudio.Instance.gameObject.GetComponents<AudioSource>()[0]; }

    [Theory]
    [InlineData(7f, 5f)]
    [InlineData(0.5f, 2f)]
    public void LoadingBarRisesOverTheClampedWaitThenTheFirstUIComesUp(float fTimeLeft, float fWait)
    {
        // With 7 s left the wait is 5 s, and with 0.5 s it is 2 s. The first check lands 0.2 s
        // before that wait ends (0.5 + fWait − 0.7) and the next 0.2 s after it.
        Platform.g_fTimeLeft = fTimeLeft;
        Load(EuUIType.enum_loading_ui);
        Run(0.5f);
        float fEarly = LoadingUI.Instance.m_fPercent;
        Run(fWait - 0.7f);
        Assert.True(LoadingUI.Instance.m_fPercent > fEarly);
        Assert.Null(FirstUI.Instance);
        Assert.False(Music().isPlaying);

        Run(0.4f);
        Assert.NotNull(FirstUI.Instance);
        Assert.Null(LoadingUI.Instance);
        Assert.Equal(EuUIType.enum_first_ui, UIMgr.Instance.m_euTopUI);
        Assert.Equal("main_background", Music().clip.name);
        Assert.True(Music().isPlaying);
    }

    /// <summary>
    /// The bonus opens only with network and no claim today, and on a first launch only when a show
    /// was requested.
    /// </summary>
    [Theory]
    [InlineData(false, true, false, false, true)]
    [InlineData(true, true, false, false, false)]
    [InlineData(true, true, false, true, true)]
    [InlineData(false, false, false, false, false)]
    [InlineData(false, true, true, false, false)]
    public void AfterLoadingTheDailyBonusOpensWhenOnlineUnclaimedAndNotTheFirstLaunch(
        bool bFirstLaunch, bool bNetwork, bool bClaimedToday, bool bShowRequested, bool bOpens)
    {
        if (!bFirstLaunch) PlayerPrefs.SetInt("FirstOpenGame", 1);
        // Today's date in yyyyMMdd form under SignDate marks the bonus as already claimed.
        if (bClaimedToday) PlayerPrefs.SetString("SignDate", DateTime.Now.ToString("yyyyMMdd"));
        Platform.g_bNetworkAccess = bNetwork;
        StartSceneGameMgr.bShowDailyBonus = bShowRequested;
        Load(EuUIType.enum_loading_ui);
        Run(3.5f);

        Assert.NotNull(FirstUI.Instance);
        Assert.Equal(bOpens, DailyBonusUI.Instance != null);
        if (bOpens)
        {
            Assert.Equal(EuUIType.enum_daily_bonus, UIMgr.Instance.m_euTopUI);
            Assert.Equal(EuUIType.enum_first_ui, DailyBonusUI.Instance.BackUI);
        }
    }

    [Fact]
    public void FirstUIPathOpensTheRequestedDailyBonusOnceAndPlaysMusic()
    {
        StartSceneGameMgr.bShowDailyBonus = true;
        Load(EuUIType.enum_first_ui);
        Run(0.1f);
        Assert.NotNull(FirstUI.Instance);
        Assert.NotNull(DailyBonusUI.Instance);
        // Showing the bonus clears the request flag, so it opens once.
        Assert.False(StartSceneGameMgr.bShowDailyBonus);
        Assert.True(Music().isPlaying);
    }

    [Fact]
    public void SelectLevelAndShopPathsOpenTheirScreens()
    {
        Load(EuUIType.enum_select_level);
        Run(0.1f);
        Assert.NotNull(SelectLevelUI.Instance);
        Assert.Equal(EuUIType.enum_select_level, UIMgr.Instance.m_euTopUI);

        // Loading again replaces the select-level screen; the shop records select level as where
        // Back returns.
        Load(EuUIType.enum_shop_not_currency);
        Run(0.1f);
        Assert.Null(SelectLevelUI.Instance);
        Assert.Equal(EuUIType.enum_shop_not_currency, UIMgr.Instance.m_euTopUI);
        Assert.Equal(EuUIType.enum_select_level, ShopUI.Instance.BackUI);
    }

    [Fact]
    public void EntryLevelPathBeforeTheTutorialIsDoneOpensSelectLevelOnly()
    {
        Load(EuUIType.enum_entry_level);
        Run(0.1f);
        Assert.NotNull(SelectLevelUI.Instance);
        Assert.Null(EntryLevelUI.Instance);
        // Before the tutorial is done the chosen level is reset to 1 and no entry screen opens.
        Assert.Equal(1, SelectLevelUI.g_SelectLevelId);
    }

    [Fact]
    public void EntryLevelPathAfterTheTutorialOpensTheNextLevelsEntryScreen()
    {
        FinishTutorial();
        // After the tutorial, level 3 chosen moves on to 4, and its entry screen opens above
        // select level without the scale animation.
        SelectLevelUI.g_SelectLevelId = 3;
        Load(EuUIType.enum_entry_level);
        Run(1f);
        Assert.NotNull(SelectLevelUI.Instance);
        Assert.Equal(4, SelectLevelUI.g_SelectLevelId);
        Assert.Equal(EuUIType.enum_entry_level, UIMgr.Instance.m_euTopUI);
        Assert.Equal(EuUIType.enum_select_level, EntryLevelUI.Instance.BackUI);
        Assert.False(EntryLevelUI.m_bPlayScaleAnim);
    }

    [Fact]
    public void EnergyComesBackOnePointEveryRecoverTime()
    {
        PlayerPrefs.SetInt("Energy", 3);
        Load(EuUIType.enum_select_level);
        // One-second steps: one second short of a recovery period nothing is restored; three
        // periods in all bring energy to MAX_ENERGY.
        Engine.Run(CommonData.ENERGY_RECOVER_SECONDS - 1, 1f);
        Assert.Equal(3, PlayerPrefs.GetInt("Energy"));
        Engine.Run(2 * CommonData.ENERGY_RECOVER_SECONDS + 1, 1f);
        Assert.Equal(CommonData.MAX_ENERGY, PlayerPrefs.GetInt("Energy"));
    }
}
