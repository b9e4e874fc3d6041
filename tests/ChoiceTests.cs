using UnityEngine;
using Xunit;

// The rider, vehicle and accessory chosen on the screen the level's entry screen opens, tap by tap
// as the player goes, and the tuning screen opened from that choice.
public class ChoiceTests : GameTest
{
    // Start, the level's entry screen and its choice screen, for a player past the tutorial.
    static void OpenChoice(int iLevelId)
    {
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        Application.LoadLevel(CommonData.START_SCENE_NAME);
        Run(2f);
        foreach (string strButton in new[] { "BtnStart", "BtnLevel" + iLevelId, "BtnSelect" }) {
            Assert.True(Host.Tap(strButton));
            Run(0.1f);
        }
    }

    // The choice's buttons, then Go, and the run until the slide is under way.
    static Player Ride(int iLevelId, float fSeconds, params string[] arrButtons)
    {
        OpenChoice(iLevelId);
        foreach (string strButton in arrButtons) {
            Assert.True(Host.Tap(strButton));
        }
        Assert.True(Host.Tap("BtnGo"));
        Run(fSeconds);
        Assert.Equal(CommonData.GAME_SCENE_NAME, Application.loadedLevelName);
        return Player.GetInstance();
    }

    static float CameraBehind(Player player)
    {
        return -player.transform.InverseTransformPoint(Camera.main.transform.position).z;
    }

    [Fact]
    public void EachChosenRiderRunsAtItsOwnSpeedWithItsOwnCameraAndTheVehicleAndAccessoryAddTheirs()
    {
        Player player = Ride(2, 12f, "BtnRoler0");
        Assert.False(player.ExistCarrier);
        Assert.Equal(35, player.m_oControlSlide.m_oSlideSpeed.iNormalSpeed);
        Assert.InRange(player.m_oControlSlide.m_fSpeed, 33f, 37f);
        Assert.InRange(CameraBehind(player), 2.7f, 3.1f);

        // Goldman (40) on the surfboard at the level owned (2, +2) with the cape (+0).
        PlayerPrefs.SetInt("VehicleLevel1", 2);
        OpenChoice(2);
        Assert.Equal("Surfboard2", Engine.Find("BtnCarrier2").GetComponent<UILabel>().text);
        player = Ride(2, 12f, "BtnRoler3", "BtnCarrier2", "BtnOrnament5");
        Assert.True(player.ExistCarrier);
        Assert.NotNull(player.GetComponentInChildren<CapeAnim>());
        Assert.Equal(42, player.m_oControlSlide.m_oSlideSpeed.iNormalSpeed);
        Assert.InRange(player.m_oControlSlide.m_fSpeed, 40f, 44f);
        Assert.InRange(CameraBehind(player), 3.4f, 3.8f);
    }

    // Rico halves the speed down, run after run; Shawn after him has the full times.
    [Fact]
    public void ASlowDownAttributeShortensTheSpeedDownInEachRunAndOnlyForItsRider()
    {
        foreach (string strRoler in new[] { "BtnRoler4", "BtnRoler4", "BtnRoler0" }) {
            CToolMgr tools = Ride(2, 1f, strRoler).m_oToolMgr;
            tools.DealTool(EuProp.eu_prop_speeddown);
            tools.DealTool(EuProp.eu_prop_reverse);
            Assert.Equal(strRoler == "BtnRoler4" ? 2.5f : 5f, tools.fSpeedDownTime);
            Assert.Equal(5f, tools.fReverseTime);
        }
    }

    [Fact]
    public void TheChosenVehicleIsLostOnTheAxeAndTheRiderSlidesOnWithoutIt()
    {
        // Level 1's first pipe holds an axe; the slide starts 7 s after Go.
        Player player = Ride(1, 7.2f, "BtnRoler3", "BtnCarrier2", "BtnOrnament5");
        Assert.True(player.ExistCarrier);
        Run(2f);
        Assert.False(player.ExistCarrier);
        Run(4f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, GameMgr.Instance.m_euGameState);
        Assert.Equal(EuSlideState.eu_normal, player.m_euSlideState);
        Assert.Equal(40, player.m_oControlSlide.m_oSlideSpeed.iNormalSpeed);
    }

    [Fact]
    public void TheTuningScreenOpensInTheChoicesPlaceForTheChosenRiderAndBackReturnsToTheChoice()
    {
        OpenChoice(2);
        GameObject objChoice = Engine.Find("SelectUI");
        Host.Tap("BtnRoler6");
        Host.Tap("BtnAdjust");
        Assert.False(objChoice.activeSelf);
        Assert.Equal("RolerName:refrigerator", Engine.Find("LabelName").GetComponent<UILabel>().text);

        Host.Tap("BtnBack");
        Assert.True(objChoice.activeSelf);
        Assert.Equal(EuUIType.enum_select_roler, UIMgr.Instance.m_euTopUI);
        Assert.NotNull(EntryLevelUI.Instance);

        Host.Tap("BtnRoler1");
        Host.Tap("BtnAdjust");
        Assert.Equal("MaxSpeed:50", Engine.Find("LabelMaxSpeed").GetComponent<UILabel>().text);
        Host.Tap("LabelMaxSpeed");
        Host.Tap("BtnAdd");
        Assert.Equal("MaxSpeed:51", Engine.Find("LabelMaxSpeed").GetComponent<UILabel>().text);
        Host.Tap("BtnBack");
        Host.Tap("BtnAdjust");
        Assert.Equal("RolerName:boy", Engine.Find("LabelName").GetComponent<UILabel>().text);
        Assert.Equal("MaxSpeed:51", Engine.Find("LabelMaxSpeed").GetComponent<UILabel>().text);
    }
}
