/*
 * Drives the start scene's first UI with simulated time, taps and the back key: each test sets the
 * static show type before loading START_SCENE_NAME, advances time with Run, and checks which named
 * objects exist and what the UI, tutorial and data managers hold. The stored TutorialStep decides
 * whether the tutorial finger appears and which buttons respond.
 */
using UnityEngine;
using Xunit;

public class FirstUITests : GameTest
{
    /// <summary>
    /// Two seconds cover the whole entry timeline traced in the next test: the title tail by 0.8 s,
    /// the buttons by 1.6 s and the tutorial finger at 2.0 s.
    /// </summary>
    static void OpenFirstUI(bool bTutorialDone)
    {
        if (bTutorialDone) PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        StartSceneGameMgr.g_euShowUIType = EuUIType.enum_first_ui;
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(2f);
    }

    /// <summary>
    /// A name counts as shown only while Engine.Find returns an object for it.
    /// </summary>
    static bool Active(string name) { return Engine.Find(name) != null; }

    [Fact]
    public void TitleAndButtonsComeInOnTheirTimeline()
    {
        StartSceneGameMgr.g_euShowUIType = EuUIType.enum_first_ui;
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(0.6f);
        Assert.False(Active("TextureTitleTail"));
        Assert.False(Active("BtnStart"));
        Run(0.2f);
        Assert.True(Active("TextureTitleTail"));
        Assert.False(Active("BtnStart"));
        Run(0.8f);
        Assert.True(Active("BtnStart") && Active("BtnSet") && Active("BtnMoregame") && Active("BtnVRPlay"));
        Assert.Equal(2, Engine.Find("BtnStart").GetComponents<TweenScale>().Length);
        Assert.Null(TutorialUI.Instance);
        Run(0.4f);
        Assert.True(TutorialUI.Instance.m_bActiveFingerUI);
    }

    [Fact]
    public void StartDuringTheTutorialTakesTheFingerAwayAndOpensSelectLevel()
    {
        OpenFirstUI(false);
        // The tap reaches the button, yet during the tutorial no settings dialog opens.
        Assert.True(Host.Tap("BtnSet"));
        Assert.Null(SettingUI.Instance);

        // Start both moves the tutorial on to its left rotate step and swaps the first UI for the
        // level list.
        Host.Tap("BtnStart");
        Run(0.1f);
        Assert.Null(FirstUI.Instance);
        Assert.NotNull(SelectLevelUI.Instance);
        Assert.False(TutorialUI.Instance.m_bActiveFingerUI);
        Assert.Equal(EuTutorialTask.eu_to_leftrotate, CGameDataMgr.Instance.m_oTutorialControl.m_euTutorialNextStep);
        Assert.False(Active("Container"));
    }

    [Fact]
    public void SettingsOpensOverTheFirstUIWhichThenIgnoresTaps()
    {
        OpenFirstUI(true);
        Assert.Null(TutorialUI.Instance);
        Host.Tap("BtnSet");
        Run(0.1f);
        // Settings records the first UI as the one it goes back to, and while it is open a tap on
        // Start opens no level list.
        Assert.Equal(EuUIType.enum_first_ui, SettingUI.Instance.BackUI);
        Host.Tap("BtnStart");
        Run(0.1f);
        Assert.NotNull(FirstUI.Instance);
        Assert.Null(SelectLevelUI.Instance);
    }

    [Fact]
    public void MoreGamesClearsItsHintAndRemembersIt()
    {
        OpenFirstUI(true);
        UISprite hint = Engine.Find("SpriteHint").GetComponent<UISprite>();
        Assert.True(hint.enabled);
        // The hint is hidden by the tap itself, with no time run, and the flag kept by
        // CGameDataMgr keeps it hidden after the scene reloads.
        Host.Tap("BtnMoregame");
        Assert.False(hint.enabled);
        Assert.True(CGameDataMgr.Instance.IsCompleteEnterOnceMoreGame());

        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(2f);
        Assert.False(Engine.Find("SpriteHint").GetComponent<UISprite>().enabled);
    }

    [Fact]
    public void VRButtonShowsTheNotSupportedHint()
    {
        OpenFirstUI(true);
        Host.Tap("BtnVRPlay");
        Run(0.1f);
        Assert.True(Active("VRNoSupportHintUI"));
        Assert.Equal(EuUIType.enum_vr_no_support_hint, UIMgr.Instance.m_euTopUI);
    }

    [Fact]
    public void BackKeyClosesTheSmallAdFirstThenOpensTheExitDialog()
    {
        OpenFirstUI(true);
        // With the small ad flagged as showing, the first Escape only clears the flag and the
        // second opens the exit dialog.
        Platform.g_bFullScreenSmallShowing = true;
        Host.Key(KeyCode.Escape);
        Assert.False(Platform.g_bFullScreenSmallShowing);
        Assert.False(Active("ExitUI"));
        Host.Key(KeyCode.Escape);
        Run(0.1f);
        Assert.True(Active("ExitUI"));
        Assert.Equal(EuUIType.enum_exit, UIMgr.Instance.m_euTopUI);
    }

    [Fact]
    public void EnterVRSelectsTheFirstVRLevelAndGoesThroughTheShiftSceneToTheGame()
    {
        OpenFirstUI(true);
        FirstUI.Instance.EnterVR();
        Run(0.1f);
        Assert.Equal(EuLevelType.eu_vr_level, GameMgr.g_euLevelType);
        Assert.Equal(CommonData.GetVRModeLevelID(0), SelectLevelUI.g_SelectLevelId);
        Assert.True(ShiftSceneMgr.g_bVRMode);
        Assert.Equal(EuToSceneType.eu_vr_scene, ShiftSceneMgr.g_euToSceneType);
        Assert.Equal(CommonData.GAME_SCENE_NAME, Application.loadedLevelName);
        Assert.Null(FirstUI.Instance);
    }

    // The water splash draws on a 480x800 layout that its GUI matrix scales to the phone's screen.
    [Fact]
    public void WaterSplashScalesItsGUIToTheScreen()
    {
        // The screen is 720x1280 only while the component first runs and is back at 480x800 when
        // checked, so the expected scales of 720/480 = 1.5 and 1280/800 = 1.6 show that the matrix
        // keeps the size it first saw.
        UnityEngine.Screen.width = 720;
        UnityEngine.Screen.height = 1280;
        new GameObject("Watermark").AddComponent<ScreenWaterFollow>();
        Run(0.1f);
        UnityEngine.Screen.width = 480;
        UnityEngine.Screen.height = 800;
        Assert.Equal(1.5f, GUI.matrix.m_v3Scale.x, 4);
        Assert.Equal(1.6f, GUI.matrix.m_v3Scale.y, 4);
    }
}
