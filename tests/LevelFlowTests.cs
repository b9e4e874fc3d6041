/*
 * Each test goes from the start scene through Start and a level button to the entry screen, then
 * through Play into the game scene. Labels and star sprites are read by object name and compared
 * with Player and CGameDataMgr. PlayerPrefs set before a load, such as TutorialStep and Energy,
 * shape the flow, and one test clears CGameDataMgr's cached instance so that a changed pref is
 * read again.
 */
using UnityEngine;
using Xunit;

// From the start scene into a level and back, tap by tap as the player goes.
public class LevelFlowTests : GameTest
{
    static string Label(string name) { return Engine.Find(name).GetComponent<UILabel>().text; }
    static string Star(string name) { return Engine.Find(name).GetComponent<UISprite>().spriteName; }

    // The first UI of a player past the tutorial, Start, and a level's entry screen.
    static void OpenEntryLevel(int iLevelId)
    {
        // Each tap is asserted to land, so a missing level button, named with the level number as
        // in BtnLevel2, fails here rather than later.
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(2f);
        Assert.True(Host.Tap("BtnStart"));
        Run(0.1f);
        Assert.True(Host.Tap("BtnLevel" + iLevelId));
        Run(0.1f);
    }

    [Fact]
    public void ALevelFromTheListPlaysThroughTheShiftSceneToItsEndScreenAndNextOpensTheNextLevel()
    {
        // Level 2's entry screen shows its third task, and Play leaves the energy count at "4" and
        // builds PipeRoot2_2 in the game scene.
        OpenEntryLevel(2);
        Assert.Equal(EuUIType.enum_entry_level, UIMgr.Instance.m_euTopUI);
        Assert.Equal("LEVEL 2", Label("txtLevel"));
        Assert.Equal("Get a 2 combo", Label("txtTask3"));

        Assert.True(Host.Tap("BtnPlay"));
        Run(0.1f);
        Assert.Equal("4", CGameDataMgr.Instance.GetEnergyCount());
        Assert.Equal(CommonData.GAME_SCENE_NAME, Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("PipeRoot2_2"));

        // After 30 s the rider has reached the terminal; task states are indexed from zero, so
        // level 2 is read with 1.
        Run(30f);
        Player player = Player.GetInstance();
        Assert.True(player.m_bArriveTerminal);
        Assert.Equal(player.CoinCount.ToString(), Label("txtCoin"));
        Assert.Equal(player.GetScores().ToString(), Label("txtScore"));
        // The run met all three tasks, which the level's pause dialog reads back.
        Assert.Equal("xingxing_liang", Star("star3"));
        Assert.Equal(new[] { true, true, true }, CGameDataMgr.Instance.GetLevelTaskState(1));

        Assert.True(Host.Tap("BtnNext"));
        Run(0.1f);
        Assert.Equal(CommonData.START_SCENE_NAME, Application.loadedLevelName);
        Assert.NotNull(SelectLevelUI.Instance);
        Assert.Equal("LEVEL 3", Label("txtLevel"));
    }

    [Fact]
    public void ALevelFollowsItsNumberIntoItsSceneAndWithoutEnergyItDoesNotStart()
    {
        OpenEntryLevel(40);
        Assert.True(Host.Tap("BtnPlay"));
        Run(0.1f);
        Assert.Equal(EuSceneType.eu_scene_city, GameMgr.g_euSceneType);
        Assert.NotNull(GameObject.Find("PipeRoot1_10"));

        // With Energy zeroed, the data manager's private static instance is set to null by
        // reflection so that it is made again and does not keep the earlier count; Play then stays
        // in the start scene with an error frame.
        PlayerPrefs.SetInt("Energy", 0);
        typeof(CGameDataMgr).GetField("g_oInstance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        OpenEntryLevel(11);
        Assert.True(Host.Tap("BtnPlay"));
        Run(0.1f);
        Assert.Equal(CommonData.START_SCENE_NAME, Application.loadedLevelName);
        Assert.NotNull(EntryLevelUI.Instance);
        Assert.NotNull(Engine.Find("ErrorFrame"));
    }

    [Fact]
    public void ReviveBringsTheRiderBackShieldedWithTheCameraBehindAndGiveUpEndsTheRun()
    {
        // Left alone after loading level 1 directly, the run has ended by 10 s, which offers the
        // revive.
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        SelectLevelUI.SelectLevel(1);
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        Player player = Player.GetInstance();
        Run(10f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_end, GameMgr.Instance.m_euGameState);
        Assert.True(Host.Tap("BtnRevive"));
        Run(0.1f);
        Assert.Null(Engine.Find("ReviveUI"));
        Assert.Equal(EU_GAME_STATE.enum_game_state_countdown, GameMgr.Instance.m_euGameState);
        Transform trsCamera = Camera.main.transform;
        Assert.True(player.transform.InverseTransformPoint(trsCamera.position).z < 0f);
        Assert.True(player.m_oToolMgr.m_objShield.activeSelf);

        // The shield lasts the first 3 s of the slide, the rider blinking, and the camera follows.
        Run(4f);
        // At 4 s the rider still blinks and is shielded; by 6.5 s the shield is off and the
        // illumination is back at 1.
        Material material = player.GetComponentInChildren<RolerAnimation>().m_oRenderRoler.material;
        Assert.NotEqual(1f, material.GetFloat("_SelfIllumination"));
        Assert.True(player.m_oToolMgr.m_objShield.activeSelf);
        Assert.True(Vector3.Distance(trsCamera.position, player.transform.position) < 10f);
        Run(2.5f);
        Assert.False(player.m_oToolMgr.m_objShield.activeSelf);
        Assert.Equal(1f, material.GetFloat("_SelfIllumination"));

        // Giving up shows the end UI with star1 as xingxing_kong and no time stored for level 1.
        Run(3f);
        Assert.True(Host.Tap("BtnGiveUp"));
        Run(0.1f);
        Assert.NotNull(Engine.Find("EndUI"));
        Assert.Equal("xingxing_kong", Star("star1"));
        Assert.Equal(0, CGameDataMgr.Instance.GetLevelTime(0));
    }
}
