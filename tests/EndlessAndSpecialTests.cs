using UnityEngine;
using Xunit;

// Endless mode and the special levels, from the level list's buttons to their end screens.
public class EndlessAndSpecialTests : GameTest
{
    static string Label(string name) { return Engine.Find(name).GetComponent<UILabel>().text; }

    // The level list of a player past the tutorial.
    static void OpenLevelList()
    {
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(2f);
        Assert.True(Host.Tap("BtnStart"));
        Run(0.1f);
    }

    // The mode screen's own buttons, beside the game screen's of the same name.
    static GameObject Child<T>(string name) where T : Component { return Screen<T>().transform.FindChild(name).gameObject; }
    static bool Shown<T>(string name) where T : Component { return Child<T>(name).activeSelf; }

    [Fact]
    public void EndlessAppendsHarderBatchesAsTheRiderGoesAndEndsOnItsScreenAfterADeath()
    {
        OpenLevelList();
        Assert.True(Host.Tap("BtnEndless"));
        Run(0.1f);
        GameMgr gameMgr = GameMgr.Instance;
        Assert.Equal(EuLevelType.eu_endless_level, GameMgr.g_euLevelType);
        Assert.Equal(10, gameMgr.m_oPipeMgr.GetPipeCount());
        Assert.True(Shown<EndlessModeUI>("BtnPause"));
        Assert.Null(Engine.Find("BtnLevelList"));

        // The shield, taken at GO and again 7.5 s on, keeps the rider past the obstacles of the
        // first batch; the mode screen's pause button pauses the run.
        while (gameMgr.m_euGameState != EU_GAME_STATE.enum_game_state_running) Run(0.05f);
        Assert.True(Host.Tap("BtnShield"));
        Run(7.5f);
        Child<EndlessModeUI>("BtnPause").SendMessage("OnClick");
        Assert.Equal(EU_GAME_STATE.enum_game_state_pause, gameMgr.m_euGameState);
        Assert.True(Host.Tap("BtnResume"));
        Assert.True(Host.Tap("BtnShield"));
        Run(4f);
        PipeMgr pipeMgr = gameMgr.m_oPipeMgr;
        Assert.Equal(20, pipeMgr.GetPipeCount());
        Assert.NotNull(pipeMgr.GetCurComponentData(10));
        Assert.Null(GameObject.Find("1_" + pipeMgr.GetCurPipeId(1) + "_1"));

        // A hit ends the run; given up, the screen shows the run's figures.
        Player player = Player.GetInstance();
        player.SetEndFlag(true);
        Run(2.5f);
        Assert.True(Host.Tap("BtnGiveUp"));
        Run(0.1f);
        Assert.False(Shown<EndlessModeUI>("BtnPause"));
        Assert.Equal(player.m_lCurSlideMeters.ToString(), Label("txtDistance"));
        Assert.True(player.m_lCurSlideMeters > 0);
        Assert.Equal(player.CoinCount, CGameDataMgr.Instance.CoinCount);
        Assert.True(Host.Tap("BtnLevelList"));
        Run(0.1f);
        Assert.NotNull(SelectLevelUI.Instance);
    }

    [Fact]
    public void TheCoinLevelPutsCoinsForItsPropsAndIsOfferedOnceADay()
    {
        OpenLevelList();
        Assert.True(Host.Tap("BtnSpecialCoin"));
        Run(0.1f);
        Assert.Equal(EuLevelType.eu_special_level_coin, GameMgr.g_euLevelType);
        Assert.True(Shown<SpecialLevelUI>("BtnPause"));

        Run(37f);
        Player player = Player.GetInstance();
        Assert.True(player.m_bArriveTerminal);
        Assert.Empty(GameObject.Find("PropRoot").GetComponentsInChildren<Bucket>(true));
        Assert.True(player.CoinCount > 4);
        Assert.Equal(player.CoinCount.ToString(), Label("txtCoin"));
        Assert.Equal(player.CoinCount, CGameDataMgr.Instance.CoinCount);

        Assert.True(Host.Tap("BtnLevelList"));
        Run(0.1f);
        Assert.NotNull(Engine.Find("BtnEndless"));
        Assert.Null(Engine.Find("BtnSpecialCoin"));
        Assert.Null(Engine.Find("BtnSpecialGems"));

        // The next day, through the loading screen, it is offered again.
        PlayerPrefs.SetString("SpecialLevelDate", "20000101");
        StartSceneGameMgr.g_euShowUIType = EuUIType.enum_loading_ui;
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(5f);
        Assert.True(Host.Tap("BtnStart"));
        Run(0.1f);
        Assert.NotNull(Engine.Find("BtnSpecialGems"));
    }
}
