// Tools, QTEs and slopes as the rider meets them on the shipped levels, in the game scene as the
// example builds it.
using System;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    static Player Load(EuSceneType euScene, int iLevel, bool bTutorialDone = true)
    {
        PlayerPrefs.SetInt("TutorialStep", (int)(bTutorialDone ? EuTutorialTask.eu_finish : EuTutorialTask.eu_to_leftrotate));
        GameMgr.g_euSceneType = euScene;
        SelectLevelUI.g_SelectLevelId = iLevel;
        SelectUI.m_iSelectLevelIndex = iLevel - 1;
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        return Player.GetInstance();
    }

    // Frames until the condition holds, at most 20 s.
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++) Engine.Step(Host.FRAME);
        Assert.True(done());
    }

    static EU_GAME_STATE State() { return GameMgr.Instance.m_euGameState; }

    [Fact]
    public void EachToolPrefabIsItsKindAndTheDesertsSharkCarriesTheRider()
    {
        foreach (EuProp euProp in new[] { EuProp.eu_prop_speedup, EuProp.eu_prop_speeddown, EuProp.eu_prop_magnet, EuProp.eu_prop_double_coin,
            EuProp.eu_prop_reverse, EuProp.eu_prop_shark, EuProp.eu_prop_shield, EuProp.eu_prop_diamond, EuProp.eu_prop_auto_fly })
            Assert.Equal(euProp, Resources.Load<GameObject>(CommonData.m_strPropPath[(int)euProp]).GetComponent<PropTool>().m_euProp);

        // Desert level 2's uphill carries a shark.
        Player player = Load(EuSceneType.eu_scene_desert, 2);
        CToolMgr tools = player.m_oToolMgr;
        RunUntil(() => tools.m_bSharkActive);
        Assert.True(tools.m_objShark.activeSelf);
        Run(1f);
        Assert.True(player.m_oControlSlide.m_fSpeed > 45f);
        RunUntil(() => !tools.m_bSharkActive);
        Assert.False(tools.m_objShark.activeSelf);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
    }

    // City level 6's downhill carries the glider: the rider flies, kinematic, at up to 100.
    [Fact]
    public void TheGliderTakenOnTheTrackFliesTheRider()
    {
        Player player = Load(EuSceneType.eu_scene_city, 6);
        RunUntil(() => player.m_oToolMgr.m_bActiveAutoFly);
        Assert.True(player.m_oToolMgr.m_objGlider.activeSelf);
        Assert.True(player.rigidbody.isKinematic);
        float y = player.transform.position.y;
        Run(1f);
        Assert.True(player.m_oControlSlide.m_fSpeed > 90f);
        Assert.True(player.transform.position.y < y - 5f);
    }

    // Forest level 5: a downhill, then an uphill with a magnet and coins on both side tracks,
    // drawn in to the rider in the middle.
    [Fact]
    public void WithTheMagnetTheSideCoinsComeToTheRider()
    {
        Player player = Load(EuSceneType.eu_scene_forest, 5);
        RunUntil(() => player.m_oToolMgr.fMagnetTime > 0f);
        Assert.Equal(0, player.CoinCount);
        RunUntil(() => player.m_oControlSlide.iCurPosPipeIndex == 3);
        Assert.Equal(6, player.CoinCount);
        Assert.Equal(0f, player.transform.position.x, 0);
    }

    [Fact]
    public void DownhillTheSpeedRisesAndUphillItEases()
    {
        Player player = Load(EuSceneType.eu_scene_forest, 5);
        ControlSlide slide = player.m_oControlSlide;
        RunUntil(() => slide.iCurPosPipeIndex == 1);
        float fMax = 0f, fMin = float.MaxValue;
        while (slide.iCurPosPipeIndex < 3)
        {
            Engine.Step(Host.FRAME);
            if (slide.iCurPosPipeIndex == 1) fMax = Math.Max(fMax, slide.m_fSpeed);
            else fMin = Math.Min(fMin, slide.m_fSpeed);
        }
        Assert.True(fMax > 45f, "downhill " + fMax);
        Assert.True(fMin < 35f, "uphill " + fMin);
        // On the flat it settles back.
        Run(3f);
        Assert.Equal(35f, slide.m_fSpeed, 0);
    }

    // City level 2's fly QTE piece carries the rider over its gap onto the next pipe.
    [Fact]
    public void TheFlyQTEPieceLandsTheRiderAcrossItsGap()
    {
        Player player = Load(EuSceneType.eu_scene_city, 2);
        RunUntil(() => player.m_euSlideState == EuSlideState.eu_qte_nophysic);
        Assert.True(player.rigidbody.isKinematic);
        RunUntil(() => player.m_euSlideState == EuSlideState.eu_normal);
        Run(0.5f);
        Assert.Equal(2, player.m_oControlSlide.iCurPosPipeIndex);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
    }

    // City level 3's jump QTE: a tap on the screen before the top clears the gap; without one the
    // rider drops into it and the run ends.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AJumpQTEIsMadeWithATapOnTheScreenAndFailedWithout(bool bTap)
    {
        Player player = Load(EuSceneType.eu_scene_city, 3);
        RunUntil(() => player.m_euSlideState == EuSlideState.eu_qte_nophysic);
        if (bTap) Assert.True(Host.Tap("TapScreen"));
        Run(3f);
        Assert.Equal(bTap, State() == EU_GAME_STATE.enum_game_state_running);
        Assert.Equal(bTap, player.m_oControlSlide.iCurPosPipeIndex >= 2);
        Assert.Equal(!bTap, Engine.Find("ReviveUI") != null);
    }

    // City level 5's uphill carries a speed up: blur and a wider view while it lasts.
    [Fact]
    public void TheSpeedUpBlursAndWidensTheViewThenGoesBack()
    {
        Player player = Load(EuSceneType.eu_scene_city, 5);
        MotionBlur blur = Camera.main.GetComponent<MotionBlur>();
        RunUntil(() => player.m_oToolMgr.fSpeedUpTime > 0f);
        Run(1f);
        Assert.True(blur.enabled);
        Assert.True(blur.blurAmount > 0f);
        Assert.Equal(147f, Camera.main.fieldOfView);
        RunUntil(() => player.m_oToolMgr.fSpeedUpTime < 0f);
        Run(1.5f);
        Assert.False(blur.enabled);
        Assert.Equal(140f, Camera.main.fieldOfView);
    }

    // A new player's level 1: the tilt hints are answered with the steering buttons, the camera
    // hint with its button, and the shield hint with the shield button, which ends the tutorial.
    [Fact]
    public void TheShieldButtonEndsTheShieldHintAndTheTutorial()
    {
        Load(EuSceneType.eu_scene_city, 1, false);
        TutorialControl tutorial = CGameDataMgr.Instance.m_oTutorialControl;
        while (true)
        {
            RunUntil(() => State() == EU_GAME_STATE.enum_game_state_pause);
            if (TutorialUI.Instance.m_bActiveRotateUI) Host.Tap(tutorial.m_euTutorialNextStep == EuTutorialTask.eu_to_rightrotate ? "BtnRight" : "BtnLeft");
            else if (CGameDataMgr.Instance.IsNoFinishShiftViewFlag()) Host.Tap("BtnShiftView");
            else break;
            Engine.Step(Host.FRAME);
        }
        Assert.Equal(EuTutorialTask.eu_use_shield_tool, tutorial.m_euTutorialNextStep);
        Assert.True(TutorialUI.Instance.m_bActiveFingerUI);

        Host.Tap("BtnShield");
        Assert.True(Player.GetInstance().m_oToolMgr.fShieldTime > 0f);
        Assert.False(TutorialUI.Instance.m_bActiveFingerUI);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(CGameDataMgr.Instance.IsFinishTutorial());
    }

    // The level-1 guides replayed from the settings: on level 2 a shield tapped before the slide
    // is ignored; on level 1 a steer ends the shield hint, as in the tutorial, and with it the guides.
    [Fact]
    public void AReplayedShieldHintEndsWithASteer()
    {
        SubTutorial.g_bGuidInOneLevel = true;
        Load(EuSceneType.eu_scene_forest, 2);
        Run(1f);
        Assert.True(Host.Tap("BtnShield"));
        Assert.True(Player.GetInstance().m_oToolMgr.fShieldTime <= 0f);

        Load(EuSceneType.eu_scene_city, 1);
        while (true)
        {
            RunUntil(() => State() == EU_GAME_STATE.enum_game_state_pause);
            if (!TutorialUI.Instance.m_bActiveRotateUI) break;
            Host.Tap(SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_to_rightrotate ? "BtnRight" : "BtnLeft");
            Engine.Step(Host.FRAME);
        }
        Assert.True(TutorialUI.Instance.m_bActiveFingerUI);
        Host.Tap("BtnLeft");
        Assert.False(TutorialUI.Instance.m_bActiveFingerUI);
        Assert.False(SubTutorial.g_bGuidInOneLevel);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
    }

    // The ink starts hidden; a new player who misses the jump is revived, which wipes it.
    [Fact]
    public void TheInkStartsHiddenAndARevivalStillWipesIt()
    {
        Player player = Load(EuSceneType.eu_scene_city, 3, false);
        Assert.False(SprayInk.m_oInstance.gameObject.activeSelf);
        RunUntil(() => player.m_iReviveTimes == 1);
        Assert.False(SprayInk.m_oInstance.gameObject.activeSelf);
        Assert.Equal(EU_GAME_STATE.enum_game_state_countdown, State());
    }
}
