/*
 * Drives whole runs in the game scene: Load sets the tutorial step and the static carrier and
 * level selections, loads the scene and returns the Player singleton, and Key presses or releases
 * a key for one frame while the tests advance time with Run. The tests then read the game state
 * from GameMgr, the rider's pipe position from its ControlSlide, and totals from CGameDataMgr.
 * Expected outcomes rest on each level's layout and timing: a run-up, a countdown, then sliding
 * under physics through pipes named index_id_layer. The constructor switches to the editor
 * platform so the keyboard steers, and Dispose switches to Android afterwards.
 */
using System;
using UnityEngine;
using Xunit;

// The run in the game scene as the example builds it: GameMgr's level, the rider, the camera.
public class RunTests : GameTest, IDisposable
{
    // The keyboard steers, as in the editor.
    public RunTests() { Application.platform = RuntimePlatform.WindowsEditor; }
    public void Dispose() { Application.platform = RuntimePlatform.Android; }

    // Forest level 2 unless told: no tutorial triggers, scenery or obstacles on it.
    static Player Load(bool bTutorialDone = true, int iCarrier = 0, int iLevel = 2)
    {
        // With bTutorialDone false the stored step is left as it is.
        if (bTutorialDone) PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        SelectUI.m_iSelectCarrierIndex = iCarrier;
        SelectLevelUI.SelectLevel(iLevel);
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        return Player.GetInstance();
    }

    static EU_GAME_STATE State() { return GameMgr.Instance.m_euGameState; }
    static string Label(string name) { return Engine.Find(name).GetComponent<UILabel>().text; }

    static void Key(KeyCode key, bool bDown)
    {
        Input.SetKey(key, bDown);
        // One frame is stepped so the game reads the new key state before the caller asserts.
        Engine.Step(Host.FRAME);
    }

    [Fact]
    public void TheRiderRunsUpThenTheCountdownStartsTheSlide()
    {
        Player player = Load();
        Vector3 v3Start = player.transform.position;
        // At 3.9 seconds the rider is still idle, more than 10 units further on at the same
        // height.
        Run(3.9f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_idle, State());
        Assert.True(player.transform.position.z > v3Start.z + 10f);
        Assert.Equal(v3Start.y, player.transform.position.y, 1);

        // By 4.1 seconds the countdown shows 3 and the rider is kinematic, so physics does not
        // move it.
        Run(0.2f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_countdown, State());
        Assert.Equal("3", Label("txtCountdown"));
        Assert.True(player.rigidbody.isKinematic);

        // Still counting at 6.9 seconds and running by 7.1, with the label cleared and physics and
        // gravity acting.
        Run(2.8f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_countdown, State());
        Run(0.2f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
        Assert.Equal("", Label("txtCountdown"));
        Assert.False(player.rigidbody.isKinematic);
        Assert.True(player.rigidbody.useGravity);
    }

    [Fact]
    public void TheRiderSlidesThroughThePipesAndThoseBehindAreRecycled()
    {
        Player player = Load();
        // Pipes are named index_id_layer, and 0_1_0 is the first.
        Assert.NotNull(GameObject.Find("0_1_0"));
        Run(11f);
        Assert.True(player.m_oControlSlide.iCurPosPipeIndex >= 3);
        Assert.True(player.transform.position.y < 295f);
        // By 11 seconds the first pipe has been recycled, while the current pipe, named from the
        // rider's own index, id and layer, remains.
        Assert.Null(GameObject.Find("0_1_0"));
        Assert.NotNull(GameObject.Find(player.m_oControlSlide.iCurPosPipeIndex + "_" + player.m_oControlSlide.iCurPosPipeId + "_" + player.m_oControlSlide.iCurPosPipeLayer));
        Assert.True(CGameDataMgr.Instance.SlideMeters > 0);
    }

    [Fact]
    public void TheEndLineEndsTheRunAndThePoolShowsTheEndScreen()
    {
        // Before the tutorial is done a fall revives the rider, so the run goes on to the end.
        Player player = Load(false);
        Run(38f);
        // Pressed to the side wall after a bend, the rider stays on the floor.
        Assert.Equal(0, player.m_iReviveTimes);
        Assert.True(player.m_bArriveTerminal);
        Assert.Equal(EU_GAME_STATE.enum_game_state_end, State());
        Assert.NotNull(Engine.Find("EndUI"));
        Assert.True(CalculateTime.GetInstance().m_fCurSlideTime > 0f);
        // The end screen keeps the run's coins, score and time.
        Assert.Equal(player.CoinCount, CGameDataMgr.Instance.CoinCount);
        // Scores and times are stored at g_SelectLevelId - 1, with the time truncated to whole
        // seconds, so 36.8 is kept as 36.
        Assert.Equal(player.GetScores(), CGameDataMgr.Instance.GetLevelScore(SelectLevelUI.g_SelectLevelId - 1));
        Assert.Equal((int)CalculateTime.GetInstance().m_fCurSlideTime, CGameDataMgr.Instance.GetLevelTime(SelectLevelUI.g_SelectLevelId - 1));
        // The rider rests on the pool's floor.
        float y = player.transform.position.y;
        // Compared to whole units, a further second leaves the height unchanged.
        Run(1f);
        Assert.Equal(y, player.transform.position.y, 0);
    }

    [Fact]
    public void KeysLeanTheRiderAndPushItAcrossThePipe()
    {
        Player player = Load();
        ControlSlide slide = player.m_oControlSlide;
        Run(8f);
        // Sideways speed is the velocity along StandRight: A must lower it and D raise it within
        // 0.2 seconds.
        float fSide = Vector3.Dot(player.rigidbody.velocity, slide.StandRight);
        Key(KeyCode.A, true);
        Assert.True(slide.Left);
        Assert.Equal(EuRotateState.enum_to_left, slide.m_euRotateState);
        Run(0.2f);
        Assert.True(Vector3.Dot(player.rigidbody.velocity, slide.StandRight) < fSide);
        // One frame after release the flag is clear and the rotate state is idle.
        Key(KeyCode.A, false);
        Assert.False(slide.Left);
        Assert.Equal(EuRotateState.enum_to_idle, slide.m_euRotateState);

        fSide = Vector3.Dot(player.rigidbody.velocity, slide.StandRight);
        Key(KeyCode.D, true);
        Assert.True(slide.Right);
        Assert.Equal(EuRotateState.enum_to_right, slide.m_euRotateState);
        Run(0.2f);
        Assert.True(Vector3.Dot(player.rigidbody.velocity, slide.StandRight) > fSide);
    }

    // A pipe body on the pipe layer, nested as PipeMgr nests it: root, pipe, collider child of
    // the pipe's name.
    static void PipeBody(string name, float x)
    {
        // The root is moved after parenting so pipe and body follow it, and the roots lie far
        // apart on x so each ray meets only one body.
        Transform root = new GameObject("Root").transform;
        Transform pipe = new GameObject(name).transform;
        pipe.parent = root;
        GameObject body = new GameObject(name);
        body.layer = 9;
        body.AddComponent<BoxCollider>();
        body.transform.parent = pipe;
        root.position = new Vector3(x, 0f, 0f);
    }

    [Fact]
    public void APipeCountsFromItsNameOnlyAsTheNextLayer()
    {
        Player player = Load();
        ControlSlide slide = player.m_oControlSlide;
        PipeBody("9_4_1", 1000f);
        PipeBody("12_2_3", 1100f);
        PipeBody("10_6_2", 1200f);

        // The first hit records index 9, id 4 and layer 1 from the body's name and credits no
        // meters.
        player.UpdateRolerPosDataInPipeByRay(new Vector3(1000f, 5f, 0f), 10);
        Assert.Equal(new[] { 9, 4, 1 }, new[] { slide.iCurPosPipeIndex, slide.iCurPosPipeId, slide.iCurPosPipeLayer });
        Assert.Equal(0, CGameDataMgr.Instance.SlideMeters);

        // A layer that skips ahead is ignored.
        player.UpdateRolerPosDataInPipeByRay(new Vector3(1100f, 5f, 0f), 10);
        Assert.Equal(1, slide.iCurPosPipeLayer);

        // The next layer is taken, and the pipe just left is credited.
        player.UpdateRolerPosDataInPipeByRay(new Vector3(1200f, 5f, 0f), 10);
        Assert.Equal(new[] { 10, 6, 2 }, new[] { slide.iCurPosPipeIndex, slide.iCurPosPipeId, slide.iCurPosPipeLayer });
        // The pipe just left had id 4, so CommonData.arrLength[4] meters go to both the data
        // manager and the rider.
        Assert.Equal(CommonData.arrLength[4], CGameDataMgr.Instance.SlideMeters);
        Assert.Equal(CommonData.arrLength[4], player.m_lCurSlideMeters);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FallingOutOfThePipeEndsTheRunOrRevivesDuringTheTutorial(bool bTutorialDone)
    {
        Player player = Load(bTutorialDone);
        Run(8.5f);
        int iPipe = player.m_oControlSlide.iCurPosPipeIndex;
        // Moving 500 units sideways and 20 down leaves the rider outside every pipe.
        player.transform.position += new Vector3(500f, -20f, 0f);
        Run(1.5f);

        // Either way the death counts once; after the tutorial the run ends with a revive screen,
        // while during it the rider restarts straight into a countdown.
        Assert.Equal(1, CGameDataMgr.Instance.DiedTimes);
        if (bTutorialDone) {
            Assert.Equal(EU_GAME_STATE.enum_game_state_end, State());
            Assert.NotNull(Engine.Find("ReviveUI"));
        } else {
            Assert.Equal(EU_GAME_STATE.enum_game_state_countdown, State());
            Assert.Null(Engine.Find("ReviveUI"));
            Assert.Equal(1, player.m_iReviveTimes);
            // It restarts from rest.
            Assert.Equal(Vector3.zero, player.rigidbody.velocity);
            // The restart point is position 0 of the pipe the rider was in before the fall.
            Vector3 v3Pipe = GameMgr.Instance.m_oPipeMgr.GetRolerPosInCurPipe(iPipe, 0);
            Assert.True(Vector3.Distance(v3Pipe, player.transform.position) < 1f);
        }
    }

    // Dropped below its pipe, with the pipe still over it, the rider is out of the pipe all the same.
    [Fact]
    public void FallingBelowThePipeEndsTheRun()
    {
        Player player = Load();
        Run(8.5f);
        // The drop follows the rider's own up axis rather than the world's.
        player.transform.position -= player.transform.up * 20f;
        Run(0.5f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_end, State());
        Assert.NotNull(Engine.Find("ReviveUI"));
    }

    [Fact]
    public void OnLevelOneATutorialHintHoldsTheRunUntilThePlayerSteers()
    {
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_to_leftrotate);
        SelectLevelUI.SelectLevel(1);
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        // Frames are stepped until the pause, at most 900, so a hint that never comes fails the
        // assertion instead of looping on.
        for (int i = 0; i < 900 && State() != EU_GAME_STATE.enum_game_state_pause; i++) Engine.Step(Host.FRAME);

        Assert.Equal(EU_GAME_STATE.enum_game_state_pause, State());
        // The hint freezes time at scale 0; the A key alone resumes the run at scale 1 and moves
        // the tutorial on to the right-turn step.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Tilt your phone to turn left", Label("Text"));
        Key(KeyCode.A, true);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(EuTutorialTask.eu_to_rightrotate, CGameDataMgr.Instance.m_oTutorialControl.m_euTutorialNextStep);
    }

    [Fact]
    public void CoinsInARowScoreAsACombo()
    {
        Player player = Load();
        // Pipe 3 carries coins on its left track, where the rider slides after the bend.
        Run(13f);
        Assert.Equal(3, player.CoinCount);
        Assert.Equal("3 COMBO", Label("Combo"));
        // Nine direct pickups make 12, and the coin and combo labels follow each one; the score is
        // 10 × 100 + 2 × 200 = 1400.
        for (int i = 0; i < 9; i++) player.IncreaseCoin();
        Assert.Equal(12, player.CoinCount);
        Assert.Equal("12", Label("txtCoin"));
        Assert.Equal("12 COMBO", Label("Combo"));
        // 100 each up to 10, then 200 each.
        Assert.Equal(1400, player.GetScores());

        // Double coins make one pickup worth 2, so the count goes from 12 to 14, but the score
        // follows the unaffected count of 13: 10 × 100 + 3 × 200 = 1600, not the 1800 that 14
        // coins would give.
        player.m_oToolMgr.DealTool(EuProp.eu_prop_double_coin);
        player.IncreaseCoin();
        Assert.Equal(14, player.CoinCount);
        Assert.Equal(13, player.m_iCoinCountNoEffectByDoubleCoinTool);
        Assert.Equal(1600, player.GetScores());
    }

    [Fact]
    public void ToolsLastTheirTimeAndAShieldKnocksAHarmfulOneAway()
    {
        Player player = Load();
        CToolMgr tools = player.m_oToolMgr;
        Run(8f);
        int iMax = player.m_oControlSlide.MaxSpeed;
        // Speed-up adds 10 to max speed for between 4.8 and 5.2 seconds, after which its timer is
        // negative and the old max returns.
        tools.DealTool(EuProp.eu_prop_speedup);
        Assert.Equal(iMax + 10, player.m_oControlSlide.MaxSpeed);
        Run(4.8f);
        Assert.True(tools.fSpeedUpTime > 0f);
        Run(0.4f);
        Assert.True(tools.fSpeedUpTime < 0f);
        Assert.Equal(iMax, player.m_oControlSlide.MaxSpeed);

        // With the shield up, a speed-down starts no timer, and its item stays active until it is
        // knocked away within 0.7 seconds.
        tools.DealTool(EuProp.eu_prop_shield);
        Assert.True(tools.m_objShield.activeSelf);
        CBaseTool tool = new GameObject("speedDown").AddComponent<CBaseTool>();
        tools.DealActive(EuProp.eu_prop_speeddown, tool);
        Assert.True(tools.fSpeedDownTime < 0f);
        Assert.True(tool.gameObject.activeSelf);
        Run(0.7f);
        Assert.False(tool.gameObject.activeSelf);

        // Without the shield, the same speed-down runs its full CommonData.TOOL_TIME_SPEEDDOWN and
        // the item hides at once.
        tools.ClearToolTime();
        Assert.True(tools.fShieldTime < 0f);
        Assert.False(tools.m_objShield.activeSelf);
        tool.gameObject.SetActive(true);
        tools.DealActive(EuProp.eu_prop_speeddown, tool);
        Assert.Equal(CommonData.TOOL_TIME_SPEEDDOWN, tools.fSpeedDownTime);
        Assert.False(tool.gameObject.activeSelf);
    }

    // A bucket met on the track hits the rider.
    [Fact]
    public void ABucketHitsTheRider()
    {
        Player player = Load();
        Run(8f);
        Bucket bucket = new GameObject("bucket").AddComponent<Bucket>();
        // The bucket starts a positive bucket timer and is hidden.
        player.m_oToolMgr.DealActive(EuProp.eu_prop_bucket, bucket);
        Assert.True(player.m_oToolMgr.GetBucketRemainTime() > 0f);
        Assert.False(bucket.gameObject.activeSelf);
    }

    // The view button also gives the turning animation the new view's speed.
    [Fact]
    public void AfterTheViewButtonTheRiderTurnsAtTheNewViewsSpeed()
    {
        Player player = Load();
        Run(8f);
        Assert.True(Host.Tap("BtnShiftView"));
        // Turning left after the view change plays the rotation clip at speed -1.5.
        Key(KeyCode.A, true);
        Assert.Equal(-1.5f, player.GetComponentInChildren<Animation>()["rotation"].speed);
    }

    // A rider near the middle of the fork goes on into the branch it lies in, to the end line.
    [Fact]
    public void ARiderNearTheMiddleOfTheForkGoesOnIntoABranch()
    {
        Player player = Load(true, 0, 31);
        // Frames are stepped, at most 900, until the rider reaches pipe 9, whose fork is named
        // 9_10_9.
        for (int i = 0; i < 900 && player.m_oControlSlide.iCurPosPipeIndex != 9; i++) Engine.Step(Host.FRAME);
        Transform fork = GameObject.Find("9_10_9").transform;
        // The rider moves along the fork's right axis until its sideways offset from the fork
        // centre is 0.5: from an offset of 3 it moves 2.5 toward the middle.
        player.transform.position -= fork.right * (Vector3.Dot(player.transform.position - fork.position, fork.right) - 0.5f);
        // The speed is kept but pointed along the fork, so the offset alone picks the branch.
        player.rigidbody.velocity = fork.forward * player.rigidbody.velocity.magnitude;
        Run(12f);
        Assert.True(player.m_bArriveTerminal);
    }

    // Steering held into the outer wall of a bend, the rider stays in the pipe.
    [Fact]
    public void SteeringHeldIntoABendKeepsTheRiderInThePipe()
    {
        Player player = Load();
        Run(9f);
        // A is held for one second from 9 seconds in; four seconds after release the run must
        // still go on, at pipe 5 or later.
        Key(KeyCode.A, true);
        Run(1f);
        Key(KeyCode.A, false);
        Run(4f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
        Assert.True(player.m_oControlSlide.iCurPosPipeIndex >= 5);
    }
}
