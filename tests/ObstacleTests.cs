// The obstacles, traps and tools on the track: the rider slides into one put on its pipe as the
// track puts it (popped from the scene or prop pool), and the hit trips it and costs the vehicle,
// ends the run without one, or does nothing under a shield.
using UnityEngine;
using Xunit;

public class ObstacleTests : GameTest
{
    // The city's levels have no obstacles of their own; the tutorial is done, so a run that ends
    // stays ended. The slide starts at 7 s.
    static Player Ride(int iCarrier, int iLevel, float fSeconds)
    {
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        SelectLevelUI.SelectLevel(iLevel);
        GameMgr.g_euSceneType = EuSceneType.eu_scene_city;
        SelectUI.m_iSelectCarrierIndex = iCarrier;
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        Run(fSeconds);
        return Player.GetInstance();
    }

    // As ScenePoolMgr puts an obstacle on a pipe: from the pool, then posed, here ahead of the
    // rider along its way.
    static GameObject Place(string strPath, float fAhead, float fUp)
    {
        GameObject obj = new CScenePool(new[] { strPath }).Pop(0);
        Pose(obj.transform, fAhead, fUp);
        return obj;
    }

    static void Pose(Transform trs, float fAhead, float fUp)
    {
        Transform rider = Player.GetInstance().transform;
        trs.position = rider.position + rider.forward * fAhead + Vector3.up * fUp;
        trs.rotation = Quaternion.LookRotation(rider.forward);
    }

    static EU_GAME_STATE State() { return GameMgr.Instance.m_euGameState; }

    [Theory]
    [InlineData("Obstacle/axe", true)]
    [InlineData("Obstacle/building", false)]
    public void WithoutAVehicleAHitEndsTheRunAndATriggerObstacleFliesOff(string strPath, bool bFlies)
    {
        Player player = Ride(0, 1, 8f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
        GameObject obj = Place(strPath, 12f, 0f);
        Run(0.6f);
        Assert.Equal(EuSlideState.eu_trip, player.m_euSlideState);
        Assert.Equal(bFlies ? 1 : 0, player.m_iBlockObstacleCount);
        // Slow motion halves the time: the run ends and the obstacle lands after 1 s of game time.
        Run(2.5f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_end, State());
        Assert.Equal(!bFlies, obj.activeSelf);
    }

    [Theory]
    [InlineData("Obstacle/axe")]
    [InlineData("Obstacle/building")]
    public void WithAVehicleAHitTripsTheRiderWhoLosesTheVehicleAndSlidesOn(string strPath)
    {
        Player player = Ride(1, 1, 8f);
        Assert.True(player.ExistCarrier);
        Place(strPath, 12f, 0f);
        Run(0.6f);
        Assert.False(player.ExistCarrier);
        Assert.Equal(EuSlideState.eu_trip, player.m_euSlideState);
        Run(4f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
        Assert.Equal(EuSlideState.eu_normal, player.m_euSlideState);
    }

    [Theory]
    [InlineData("Obstacle/axe", true)]
    [InlineData("Obstacle/building", false)]
    public void UnderAShieldTheRiderIsUnharmedAndATriggerObstacleFliesOff(string strPath, bool bFlies)
    {
        Player player = Ride(1, 1, 8f);
        player.m_oToolMgr.DealTool(EuProp.eu_prop_shield);
        GameObject obj = Place(strPath, 12f, 0f);
        Run(0.6f);
        Assert.True(player.ExistCarrier);
        Assert.NotEqual(EuSlideState.eu_trip, player.m_euSlideState);
        Assert.Equal(bFlies ? 1 : 0, player.m_iBlockObstacleCount);
        Run(1f);
        Assert.Equal(!bFlies, obj.activeSelf);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
    }

    // The rolling ball: its trigger warns, the ball drops 2 s later where the trigger stands and
    // crushes a sliding rider it meets. The rider waits at the start through the countdown.
    [Theory]
    [InlineData(1, false, true, true)]
    [InlineData(1, true, false, false)]
    public void TheBallDropsTwoSecondsAfterItsTriggerAndCrushesAnUnshieldedRider(int iCarrier, bool bShield, bool bTrips, bool bHadCarrier)
    {
        Player player = Ride(iCarrier, 1, 4.2f);
        if (bShield) player.m_oToolMgr.DealTool(EuProp.eu_prop_shield);
        GameObject obj = Place("Obstacle/ball", 0f, 4f);
        Transform ball = obj.transform.FindChild("Ball");
        Run(1.8f);
        Assert.False(ball.gameObject.activeSelf);
        Assert.Equal(EuSlideState.eu_normal, player.m_euSlideState);
        Run(0.5f);
        Assert.True(ball.gameObject.activeSelf);
        Assert.Equal(bTrips, player.m_euSlideState == EuSlideState.eu_trip);
        Assert.Equal(bHadCarrier && !bTrips || bShield, player.ExistCarrier);
    }

    // A revive before the ball has dropped leaves the ball, which holds nothing yet, as it is.
    [Fact]
    public void ARiderRevivedBeforeTheBallDropsIsRevivedWithoutTheBall()
    {
        Ride(1, 1, 4.2f);
        Transform ball = Place("Obstacle/ball", 0f, 4f).transform.FindChild("Ball");
        Run(0.5f);
        GameMgr.Instance.Revive();
        Assert.Equal(EU_GAME_STATE.enum_game_state_countdown, State());
        Assert.False(ball.gameObject.activeSelf);
    }

    // The coconut tree as the track puts it and reveals it: a danger marker goes onto the pipe
    // under the first coconut after 1 s; the rider's entry drops the coconuts beside its way, they
    // land on the pipe and bounce back, and the first one's landing gives the marker back.
    [Fact]
    public void CoconutsDropOntoThePipeAndTheLandingReturnsTheDangerMarker()
    {
        Ride(0, 1, 4.2f);
        GameObject obj = new CScenePool(new[] { "Obstacle/coconut" }).Pop(0);
        Pose(obj.transform, 6f, 0f);
        obj.GetComponent<CoconutCast>().SetDangerReveal();
        Transform coconut = obj.transform.GetChild(0);
        Vector3 vtStart = coconut.position;
        Run(1.1f);
        GameObject objMarker = GameObject.Find("RevealDanger(Clone)");
        Assert.Equal(vtStart.z, objMarker.transform.position.z, 2);
        Assert.True(objMarker.transform.position.y < vtStart.y);

        // The slide starts at 7 s and the rider reaches the tree soon after.
        Run(4f);
        Assert.True(coconut.position.y < vtStart.y - 1f);
        Assert.False(objMarker.activeSelf);
        Assert.Same(objMarker, RevealDangerMgr.Instance.Pop());
        Assert.Equal(EuSlideState.eu_normal, Player.GetInstance().m_euSlideState);
    }

    // The ice organ hangs over the pipe ahead of its trigger: the rider entering the trigger makes
    // it fall, and the trigger is spent. Here it falls on the rider waiting under it.
    [Fact]
    public void TheIceOrganFallsOnTheRiderWhoEntersItsTrigger()
    {
        Player player = Ride(0, 1, 4.2f);
        IceTrigger trigger = new CScenePool(new[] { "Obstacle/ice" }).Pop(0).GetComponent<IceTrigger>();
        Pose(trigger.transform, -15f, 0f);
        Run(0.3f);
        Assert.False(trigger.collider.enabled);
        Assert.NotEqual(EuSlideState.eu_trip, player.m_euSlideState);
        Run(0.5f);
        Assert.Equal(EuSlideState.eu_trip, player.m_euSlideState);
        Assert.Equal(1, player.m_iBlockObstacleCount);
    }

    // The laser mask, put at the slide's start, waits for the rider's run-up and then follows it
    // down the pipes: 2 s to the centre, 1.25 s to the sweep's start, two sweeps of 2 s each
    // followed by 2 s of beam, and it is gone 3 s after.
    [Fact]
    public void TheLaserSweepsTwiceWithTwoSecondBeamsAndEnds()
    {
        Ride(0, 10, 0.5f);
        PipeMgr pipeMgr = GameMgr.Instance.m_oPipeMgr;
        GameObject obj = new CScenePool(new[] { "Scene/Palace/mask" }).Pop(0);
        obj.transform.position = pipeMgr.GetRolerInitPos() + pipeMgr.GetRolerInitForward();
        obj.transform.rotation = Quaternion.LookRotation(pipeMgr.GetRolerInitForward());
        GameObject objMask = obj.transform.FindChild("mask").gameObject;
        GameObject objLine = objMask.transform.FindChild("TriggerLine").gameObject;
        float fEnter = -1f;
        System.Collections.Generic.List<float> listChange = new System.Collections.Generic.List<float>();
        bool bBeam = false;
        while (obj.activeSelf && Time.time < 25f)
        {
            Engine.Step(Host.FRAME);
            if (fEnter < 0f && objMask.activeSelf) fEnter = Time.time;
            if (objLine.activeInHierarchy != bBeam) { bBeam = !bBeam; listChange.Add(Time.time - fEnter); }
        }
        Assert.True(fEnter > 0f);
        listChange.Add(Time.time - fEnter);
        float[] arrExpected = { 5.25f, 7.25f, 9.25f, 11.25f, 14.25f };
        Assert.Equal(arrExpected.Length, listChange.Count);
        for (int i = 0; i < arrExpected.Length; i++) Assert.InRange(listChange[i], arrExpected[i], arrExpected[i] + 0.25f);
    }

    // A tool picked up with the front of the head goes to the tool manager and leaves the track.
    [Fact]
    public void TheRiderPicksUpABucketOnItsWay()
    {
        Player player = Ride(0, 1, 8f);
        GameObject objTool = PropPrefabMgr.Instance.CreateProp((int)EuProp.eu_prop_bucket, 0);
        Pose(objTool.transform, 12f, 0f);
        Run(0.6f);
        Assert.True(player.m_oToolMgr.GetBucketRemainTime() > 0f);
        Assert.False(objTool.activeSelf);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, State());
    }
}
