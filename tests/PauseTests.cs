/*
 * Opens the pause dialog in the game scene and checks its labels and stars against PlayerPrefs. It
 * also checks that pause holds the rider while Resume or the back key lets it go on, that Quit
 * leads to the level list, and when taps are ignored. OpenPause forces the run to running for the
 * pause tap, then sets the state under test. The error frame's life and MyWidgetScale's kept scale
 * are checked on their own.
 */
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
    // Level 3 (index 2) in the game scene, paused by its pause button while running; the dialog is
    // up after one frame, and the run is then put in the given state.
    static void OpenPause(EU_GAME_STATE euState, bool bTutorialDone = true)
    {
        if (bTutorialDone) PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        SelectLevelUI.SelectLevel(3);
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        // One frame lets the scene build GameMgr before its state is written, and forcing running
        // before the tap lets the pause button act one frame after load.
        Engine.Step(Host.FRAME);
        GameMgr.Instance.m_euGameState = EU_GAME_STATE.enum_game_state_running;
        Host.Tap("BtnPause");
        Engine.Step(Host.FRAME);
        GameMgr.Instance.m_euGameState = euState;
    }

    /// <summary>
    /// Searches only PauseUI's children, so widgets of the same name elsewhere are not matched; a
    /// missing name gives null, and Text or Star then throws.
    /// </summary>
    static T Widget<T>(string name) where T : UIWidget
    {
        foreach (T w in Engine.Find("PauseUI").GetComponentsInChildren<T>()) if (w.name == name) return w;
        return null;
    }
    static string Text(string name) { return Widget<UILabel>(name).text; }
    static string Star(string name) { return Widget<UISprite>(name).spriteName; }

    [Fact]
    public void DialogShowsTheLevelsTasksStarsBestScoreAndTime()
    {
        // The keys carry the zero-based index 2 of level 3, 125 s is expected as 02:05 (two
        // minutes, five seconds), and task state 5 is expected to light star1 and star3.
        PlayerPrefs.SetInt("LevelScore2", 4321);
        PlayerPrefs.SetInt("LevelTime2", 125);
        PlayerPrefs.SetInt("LevelTaskState2", 5);
        PlayerPrefs.SetInt("Coin", 12);
        OpenPause(EU_GAME_STATE.enum_game_state_pause);

        Assert.Equal("[i]LEVEL 3[/i]", Text("titleground"));
        Assert.Equal("Collect 2 coins", Text("txtTask1"));
        Assert.Equal("Score 250 points", Text("txtTask2"));
        Assert.Equal("Finish within 00:30", Text("txtTask3"));
        Assert.Equal(new[] { "xingxing_liang", "xingxing_kong", "xingxing_liang" },
            new[] { Star("star1"), Star("star2"), Star("star3") });
        Assert.Equal("4321", Text("txtRes1"));
        Assert.Equal("02:05", Text("txtRes2"));
        Assert.Equal("5", Text("txtEnergy"));
        Assert.Equal("12", Text("txtCoin"));
        Assert.Equal("0", Text("txtDiamond"));

        // Coins and gems bought while paused show at once.
        PlayerPrefs.SetInt("Diamond", 7);
        // One frame is enough for the dialog to pick up the new diamond count.
        Engine.Step(Host.FRAME);
        Assert.Equal("7", Text("txtDiamond"));
    }

    [Fact]
    public void PauseHoldsTheRunAndResumeLetsItGoOn()
    {
        SelectLevelUI.SelectLevel(3);
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        // 7.2 s is past the slide's start at 7 s, so the run is running when paused.
        Run(7.2f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, GameMgr.Instance.m_euGameState);
        Host.Tap("BtnPause");
        Vector3 vtPaused = Player.GetInstance().transform.position;
        Run(1f);
        Assert.NotNull(Engine.Find("PauseUI"));
        Assert.Equal(EU_GAME_STATE.enum_game_state_pause, GameMgr.Instance.m_euGameState);
        // Through a second of pause the rider stays exactly where it was; after resume it moves
        // more than 5 along z within 0.5 s.
        Assert.Equal(vtPaused, Player.GetInstance().transform.position);

        Host.Tap("BtnResume");
        Run(0.5f);
        Assert.Null(Engine.Find("PauseUI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, GameMgr.Instance.m_euGameState);
        Assert.True(Player.GetInstance().transform.position.z > vtPaused.z + 5f);
    }

    [Fact]
    public void TheBackKeyPausesTheRunAndThenResumesIt()
    {
        SelectLevelUI.SelectLevel(3);
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        Run(7.2f);
        // The first Escape opens the dialog at once, while closing it needs a frame step after the
        // second.
        Host.Key(KeyCode.Escape);
        Assert.NotNull(Engine.Find("PauseUI"));
        Assert.Equal(EU_GAME_STATE.enum_game_state_pause, GameMgr.Instance.m_euGameState);

        Host.Key(KeyCode.Escape);
        Engine.Step(Host.FRAME);
        Assert.Null(Engine.Find("PauseUI"));
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, GameMgr.Instance.m_euGameState);
    }

    [Fact]
    public void QuitLeavesTheRunForTheLevelList()
    {
        OpenPause(EU_GAME_STATE.enum_game_state_pause);
        Host.Tap("BtnQuit");
        Run(0.1f);
        Assert.Equal(CommonData.START_SCENE_NAME, Application.loadedLevelName);
        Assert.NotNull(SelectLevelUI.Instance);
        Assert.Null(Engine.Find("PauseUI"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TapsAreIgnoredWhileTheRunGetsReady()
    {
        // In countdown both taps are ignored: the dialog stays, the state is unchanged and no
        // scene loads.
        EU_GAME_STATE euState = EU_GAME_STATE.enum_game_state_countdown;
        OpenPause(euState);
        Host.Tap("BtnResume");
        Host.Tap("BtnQuit");
        Engine.Step(Host.FRAME);
        Assert.NotNull(Engine.Find("PauseUI"));
        Assert.Equal(euState, GameMgr.Instance.m_euGameState);
        Assert.Equal(CommonData.GAME_SCENE_NAME, Application.loadedLevelName);
    }

    [Fact]
    public void BeforeTheTutorialIsDoneQuitIsOff()
    {
        OpenPause(EU_GAME_STATE.enum_game_state_pause, false);
        Host.Tap("BtnQuit");
        Engine.Step(Host.FRAME);
        Assert.Equal(CommonData.GAME_SCENE_NAME, Application.loadedLevelName);
        Assert.NotNull(Engine.Find("PauseUI"));
    }

    [Fact]
    public void ErrorFrameShowsItsTextForASecondThenCloses()
    {
        UIMgr.Instance.ActiveErrorFrameUI("Network error");
        // The text is still shown at 0.9 s and the frame is gone by 1.1 s.
        Run(0.9f);
        Assert.Equal("Network error", Engine.Find("Label").GetComponent<UILabel>().text);
        Run(0.2f);
        Assert.Null(Engine.Find("ErrorFrame"));
    }

    // The first widget caches the screen: a portrait phone compares width/height with 3:5, VR mode
    // the long side over the short one with 5:3.
    [Theory]
    [InlineData(false, 720, 1280, 0.5625f / 0.6f)]
    [InlineData(true, 1920, 1080, 1920f / 1080f / (1600f / 960f))]
    public void WidgetScalesWithTheScreensAspect(bool bVR, int iWidth, int iHeight, float fScale)
    {
        ShiftSceneMgr.g_bVRMode = bVR;
        UnityEngine.Screen.width = iWidth;
        UnityEngine.Screen.height = iHeight;
        // Worked: 720/1280 = 0.5625 over 0.6 gives 0.9375, and 1920/1080 ≈ 1.778 over 1600/960 ≈
        // 1.667 gives about 1.067. The second widget, made at 480x800 where a fresh ratio would
        // give 1, must match the first.
        Transform trs = new GameObject("Widget").AddComponent<MyWidgetScale>().transform;
        UnityEngine.Screen.width = 480;
        UnityEngine.Screen.height = 800;
        Transform trsLater = new GameObject("Widget2").AddComponent<MyWidgetScale>().transform;
        Assert.Equal(fScale, trs.localScale.x, 4);
        Assert.Equal(trs.localScale, trsLater.localScale);
    }
}
