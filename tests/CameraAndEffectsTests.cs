using UnityEngine;
using Xunit;

// The camera's views, the QTE flights and the physics contacts that start them, through the game
// scene as the example builds it.
public class CameraAndEffectsTests : GameTest
{
    static Player Rider() { return Player.GetInstance(); }

    static Camera RolerCamera() { return CameraFollow.GetInstance().transform.FindChild("LookRolerCamera").camera; }

    // Frames until the condition holds (at most 20 s); the seconds it took.
    static float RunUntil(System.Func<bool> done)
    {
        float fStart = Time.time;
        for (int i = 0; i < 400 && !done(); i++) Run(0.05f);
        Assert.True(done());
        return Time.time - fStart;
    }

    // The forest's level 2: a track with no obstacles, so nothing else befalls the rider.
    static void Load()
    {
        SelectLevelUI.SelectLevel(2);
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
    }

    // The run-up, the sit and the countdown done: the slide is on.
    static void StartRun()
    {
        Load();
        RunUntil(() => GameMgr.Instance.m_euGameState == EU_GAME_STATE.enum_game_state_running);
    }

    // A QTE set as the track's QTE pieces hold it: a trigger flag and, beside it, the points it aims at.
    static GameObject QTESet(string strFlag, Vector3 pos, Vector3 target)
    {
        GameObject set = new GameObject("QTE");
        GameObject flag = new GameObject(strFlag);
        flag.transform.parent = set.transform;
        flag.transform.position = pos;
        flag.AddComponent<BoxCollider>().isTrigger = true;
        foreach (string name in new[] { "QTEFlyReadyFlag", "target", "QTETargetPoint" })
        {
            GameObject point = new GameObject(name);
            point.transform.parent = set.transform;
            point.transform.position = name == "QTETargetPoint" ? target : pos + Vector3.forward * 2f;
        }
        return flag;
    }

    [Fact]
    public void CameraOrbitsHoldsAtTheSitThenWidensIntoTheChaseAfterGo()
    {
        Load();
        Run(1f);
        CameraFollow camera = CameraFollow.GetInstance();
        Assert.Equal(Rider().transform, camera.transform.parent);
        Assert.Equal(100f, Camera.main.fieldOfView);

        RunUntil(() => GameMgr.Instance.m_euGameState == EU_GAME_STATE.enum_game_state_running);
        Assert.Null(camera.transform.parent);
        Vector3 vtHeld = camera.transform.position;

        Run(5f);
        Assert.Equal(140f, Camera.main.fieldOfView);
        Assert.Equal(85f, RolerCamera().fieldOfView);
        Assert.True(Vector3.Distance(Rider().transform.position, vtHeld) > 10f);
        Assert.True(Vector3.Distance(Rider().transform.position, camera.transform.position) < 10f);
    }

    [Fact]
    public void ShiftingTheViewMovesTheCameraToTheRidersEyesAndSavesIt()
    {
        StartRun();
        Run(3f);
        CameraFollow.GetInstance().ShiftCameraFollowType();
        Run(3f);

        Assert.True(CameraFollow.g_bFirstPersonFollow);
        Assert.True(CGameDataMgr.Instance.IsFirstFollow());
        Assert.True(Vector3.Distance(Rider().transform.position, CameraFollow.GetInstance().transform.position) < 3f);
    }

    [Fact]
    public void AtTheEndLineTheRiderCameraWidensAndStaysWideWhileTheCameraStopsFollowing()
    {
        StartRun();
        Run(5f);
        QTESet("EndLine", Rider().transform.position, Vector3.zero);
        Run(0.5f);
        Assert.Equal(EU_GAME_STATE.enum_game_state_end, GameMgr.Instance.m_euGameState);
        Vector3 vtCamera = CameraFollow.GetInstance().transform.position;

        Run(2f);
        Assert.True(RolerCamera().fieldOfView > 100f);
        Assert.Equal(vtCamera, CameraFollow.GetInstance().transform.position);
    }

    [Fact]
    public void TheFlyFlagsTriggerCarriesTheRiderOverAnArcOntoThePipeAheadWhereItSplashesOn()
    {
        StartRun();
        Vector3 vtStart = Rider().transform.position;
        Vector3 vtTarget = vtStart + Rider().transform.forward * 40f;
        QTESet("QTEFlyBegin", vtStart, vtTarget).AddComponent<QTEFlyBegin>();

        float fTop = float.MinValue;
        for (int i = 0; i < 10; i++)
        {
            Run(0.1f);
            fTop = System.Math.Max(fTop, Rider().transform.position.y);
        }
        Assert.Equal(EuSlideState.eu_qte_nophysic, Rider().m_euSlideState);
        Assert.True(Rider().rigidbody.isKinematic);
        Assert.True(fTop > vtStart.y + 10f);

        RunUntil(() => Rider().m_euSlideState == EuSlideState.eu_qte_exit);
        Assert.False(Rider().rigidbody.isKinematic);
        Assert.True(Vector3.Distance(vtTarget, Rider().transform.position) < 3f);

        // Touching the pipe (layer 9) lands it: normal sliding, and water splashed over the screen.
        RunUntil(() => Rider().m_euSlideState == EuSlideState.eu_normal);
        Assert.NotNull(Object.FindObjectOfType<ScreenWaterFollow>());
        Run(6f);
        Assert.Null(Object.FindObjectOfType<ScreenWaterFollow>());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AJumpClearsTheGapOnlyWithATapBeforeItsTop(bool bTap)
    {
        StartRun();
        Vector3 vtStart = Rider().transform.position;
        Vector3 vtTarget = vtStart + Rider().transform.forward * 40f;
        QTESet("QTEJumpBeginFlag", vtStart, vtTarget);
        Run(0.2f);
        Assert.Equal(EuSlideState.eu_qte_nophysic, Rider().m_euSlideState);
        if (bTap) Assert.True(Rider().TapQTEJump());

        float fFlight = RunUntil(() => Rider().m_euSlideState != EuSlideState.eu_qte_nophysic);
        Assert.Equal(bTap, fFlight > 0.7f);
        Assert.Equal(bTap, Vector3.Distance(vtTarget, Rider().transform.position) < 3f);
        Assert.False(Rider().rigidbody.isKinematic);
    }

    // The speed-up state takes the third-person camera to its downhill tail, which for the rider
    // on foot is the normal 2.8 (the uphill tail is a unit longer).
    [Fact]
    public void TheSpeedUpBringsTheCameraToItsDownhillTail()
    {
        StartRun();
        Run(3f);
        Rider().m_oToolMgr.DealTool(EuProp.eu_prop_speedup);
        Run(4.5f);
        Vector3 vtOff = Rider().transform.position - CameraFollow.GetInstance().transform.position;
        vtOff.y = 0;
        Assert.True(vtOff.magnitude < 2.9f);
    }
}
