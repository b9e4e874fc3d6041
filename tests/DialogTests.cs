/*
 * Drives the start scene as a player would. Each test sets the saved values and
 * StartSceneGameMgr.g_euShowUIType that the scene reads, loads the start scene, then taps buttons
 * by name through Host, running the engine for set seconds between taps. The checks look at which
 * UI singletons exist afterwards, at UIMgr's top UI and at the data CGameDataMgr keeps. A dialog
 * that closes back to the wrong screen, or drops its choice, shows up as a failed check. Two tests
 * go on into the game scene and step single frames to read what a pressed button does to the
 * slide.
 */
using System;
using UnityEngine;
using Xunit;

// The start scene's dialogs close back to the screen they opened over, and do their part.
public class DialogTests : GameTest
{
    /// <summary>
    /// Marks the tutorial finished and asks for the first UI, then runs 2 s so that screen is up
    /// before the first tap.
    /// </summary>
    static void OpenFirstUI()
    {
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        StartSceneGameMgr.g_euShowUIType = EuUIType.enum_first_ui;
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(2f);
    }

    /// <summary>
    /// Fails the test at once if no button of that name could be tapped. The 0.1 s run lets the
    /// tap's result take hold before the next check.
    /// </summary>
    static void Tap(string name)
    {
        Assert.True(Host.Tap(name));
        Run(0.1f);
    }

    [Fact]
    public void SettingsChooseTheTouchButtonsAndBackTheFirstUITakesTapsAndTheButtonsSteer()
    {
        OpenFirstUI();
        Tap("BtnSet");
        Tap("BtnButtons");
        Tap("BtnBack");
        Assert.Null(SettingUI.Instance);
        Assert.False(CGameDataMgr.Instance.IsGravityControl());
        Tap("BtnStart");
        Tap("BtnLevel2");
        Tap("BtnPlay");
        // Level 2 is entered from the entry screen's Play button; 7.5 s carries the run past its
        // start so steering is read.
        Run(7.5f);

        Player player = Player.GetInstance();
        Assert.True(Host.Tap("BtnLeft", 1f));
        // A single frame is stepped so the state is read right after the press, before the run
        // moves on.
        Engine.Step(Host.FRAME);
        Assert.Equal(EuRotateState.enum_to_left, player.m_oControlSlide.m_euRotateState);
    }

    [Fact]
    public void TheDailyBonusTakenGivesItsCoinsOnceADay()
    {
        PlayerPrefs.SetInt("FirstOpenGame", 1);
        // Launches through the loading screen; 3.5 s lets it hand over to the daily bonus dialog
        // that the next tap takes.
        StartSceneGameMgr.g_euShowUIType = EuUIType.enum_loading_ui;
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(3.5f);
        Tap("BtnTake");
        Assert.Null(DailyBonusUI.Instance);
        Assert.Equal(CommonData.DAILY_BONUS_COIN, CGameDataMgr.Instance.CoinCount);
        Assert.Equal(EuUIType.enum_first_ui, UIMgr.Instance.m_euTopUI);

        // The next launch that day reads the day taken.
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(3.5f);
        Assert.NotNull(FirstUI.Instance);
        Assert.Null(DailyBonusUI.Instance);
    }

    [Fact]
    public void TheBackKeysExitDialogClosesOnNoAndQuitsOnYes()
    {
        OpenFirstUI();
        // Escape stands for the phone's back key and opens the exit dialog; after No closes it,
        // BtnSet must still respond.
        Host.Key(KeyCode.Escape);
        Tap("BtnNo");
        Assert.Null(Engine.Find("ExitUI"));
        Tap("BtnSet");
        Assert.NotNull(SettingUI.Instance);
        Tap("BtnBack");

        Host.Key(KeyCode.Escape);
        Tap("BtnYes");
        // Application.Quit in the stub only logs and sets Engine.Quitted, so the test can read it
        // and go on.
        Assert.True(Engine.Quitted);
    }

    [Fact]
    public void TheEntryScreenAndAShopOpenedAloneCloseBackToTheLevelList()
    {
        OpenFirstUI();
        Tap("BtnStart");
        Tap("BtnLevel5");
        Tap("BtnBack");
        Assert.Null(EntryLevelUI.Instance);
        Tap("BtnLevel6");
        Assert.NotNull(EntryLevelUI.Instance);

        // Reloading with this type opens the start scene straight on the shop, with no screen
        // under it; Back must still land on the level list.
        StartSceneGameMgr.g_euShowUIType = EuUIType.enum_shop_not_currency;
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(0.1f);
        Tap("BtnBack");
        Assert.Null(ShopUI.Instance);
        Assert.NotNull(SelectLevelUI.Instance);
        Tap("BtnLevel1");
        Assert.NotNull(EntryLevelUI.Instance);
    }

    [Fact]
    public void TheGuideButtonReplaysTheLevelOneGuides()
    {
        OpenFirstUI();
        Tap("BtnSet");
        Tap("BtnGuide");
        Tap("BtnButtons");
        Tap("BtnBack");
        Tap("BtnStart");
        Tap("BtnLevel1");
        Tap("BtnPlay");
        Assert.NotNull(SubTutorial.Instance);
        // Past the axe on the left, the first guide holds the run.
        Run(7.2f);
        Host.Tap("BtnLeft", 0.6f);
        // Steps frame by frame, releasing the button after each step, for at most 150 frames or
        // until the guide pauses the game.
        for (int i = 0; i < 150 && GameMgr.Instance.m_euGameState != EU_GAME_STATE.enum_game_state_pause; i++)
        {
            Engine.Step(Host.FRAME);
            Host.ReleaseButton();
        }
        Assert.Equal(EU_GAME_STATE.enum_game_state_pause, GameMgr.Instance.m_euGameState);
        Assert.True(TutorialUI.Instance.m_bActiveRotateUI);
    }
}
