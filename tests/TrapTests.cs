// The scenery and traps of shipped levels, met as the rider slides: hand-placed scenery at the
// track's height, the palace door, the laser mask, the mummy, the forest's cave and leaves and the
// city's rings. The tutorial is not done, so a hit revives the rider; the slide starts at 7 s.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests : GameTest, IDisposable
{
    // The keyboard steers, as in the editor.
    public TrapTests() { Application.platform = RuntimePlatform.WindowsEditor; }
    public void Dispose() { Application.platform = RuntimePlatform.Android; }

    static void Load(EuSceneType euScene, int iLevel)
    {
        GameMgr.g_euSceneType = euScene;
        SelectLevelUI.g_SelectLevelId = iLevel;
        SelectUI.m_iSelectLevelIndex = iLevel - 1;
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
    }

    // A pipe of the track once it is built, else null.
    static Transform Pipe(int iIndex)
    {
        ComponentData data = GameMgr.Instance.m_oPipeMgr.GetCurComponentData(iIndex);
        return data == null ? null : data.transform.parent;
    }

    static Transform[] Placed(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)" && t.gameObject.activeInHierarchy).ToArray();
    }

    static Transform Rider() { return Player.GetInstance().transform; }

    static void Steer(KeyCode key, float fSeconds)
    {
        Input.SetKey(key, true);
        Run(fSeconds);
        Input.SetKey(key, false);
    }

    // How often a line shows in the game's log over some seconds of play.
    static int Logged(string strLine, float fSeconds)
    {
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { Run(fSeconds); } finally { Console.SetOut(stdout); }
        return log.ToString().Split('\n').Count(l => l.Trim() == strLine);
    }

    // Alongside the pipe, and no more than 10 below its floor.
    static bool ByPipe(Transform trs, Transform pipe)
    {
        Vector3 v = pipe.InverseTransformPoint(trs.position);
        return Mathf.Abs(v.x) < 12f && v.y > -10f && v.y <= 0f && v.z > 0f && v.z < 40f;
    }

    // Forest level 1's hand-placed trees (those not under the scene's root): the medium tree by
    // pipe 0, and the dead tree filed under pipe 2 by that pipe once the rider's entry into pipe 1
    // has built it.
    [Fact]
    public void HandPlacedSceneryStandsByItsPipeAtTheTracksHeight()
    {
        Load(EuSceneType.eu_scene_forest, 1);
        Assert.True(ByPipe(Placed("mediumTree").Single(t => t.parent == null), Pipe(0)));
        Assert.DoesNotContain(Placed("deadTree1"), t => t.parent == null);
        GameMgr.Instance.CreateAndRecover(1, 11, 1);
        Assert.True(ByPipe(Placed("deadTree1").Single(t => t.parent == null), Pipe(2)));
    }

    // Desert level 1 steered past the coffin and the barricade: the rider's head opens the door on
    // pipe 2. Revived in that pipe, the rider meets the same door again, and its clip has run.
    [Fact]
    public void TheDoorOpensForTheRiderAndAgainAfterARevive()
    {
        Load(EuSceneType.eu_scene_desert, 1);
        Run(7.2f);
        Steer(KeyCode.A, 0.2f);
        Run(0.3f);
        Steer(KeyCode.D, 0.4f);
        Assert.Equal(1, Logged("[scene] door opens", 1.5f));
        Assert.Equal(2, Player.GetInstance().m_oControlSlide.iCurPosPipeIndex);
        Assert.Equal("doorAnim", Placed("door").Single().GetComponent<Animation>().m_strPlaying);
        GameMgr.Instance.Revive();
        Assert.Equal(1, Logged("[scene] door opens", 4f));
    }

    // Desert level 7: the mask of pipe 6 starts as the rider passes it and runs on after that
    // pipe has gone back; both its beams lie across the pipe a few metres behind the rider (it
    // keeps the rider's pace, and loses a frame at each pipe); over the fork (pipe 15) it keeps to
    // the branch the rider takes (the first, on the left); then it puts itself away.
    [Fact]
    public void TheLaserMaskFollowsTheRiderFiresBothBeamsAndKeepsToTheRidersBranch()
    {
        Load(EuSceneType.eu_scene_desert, 7);
        Run(14.4f);
        LaserTrigger laser = Placed("mask").Single().GetComponent<LaserTrigger>();
        Assert.True(laser.IsRunning());
        GameObject line = laser.transform.FindChild("mask/TriggerLine").gameObject;
        int iBeams = 0;
        bool bBeam = false, bOverFork = false;
        while (laser.IsRunning() && Time.time < 35f)
        {
            Run(Host.FRAME);
            if (line.activeInHierarchy)
            {
                Assert.True(Vector3.Distance(line.transform.position, Rider().position) < 12f);
            }
            iBeams += !bBeam && line.activeInHierarchy ? 1 : 0;
            bBeam = line.activeInHierarchy;
            Vector3 vtOnFork = Pipe(15) == null ? Vector3.zero : Pipe(15).InverseTransformPoint(laser.transform.position);
            if (vtOnFork.z > 25f && vtOnFork.z < 40f && Mathf.Abs(vtOnFork.x) < 8f)
            {
                bOverFork = true;
                Assert.True(vtOnFork.x < -1f);
            }
        }
        Assert.True(bOverFork);
        Assert.Equal(2, iBeams);
        Assert.False(laser.gameObject.activeSelf);
    }

    // Forest level 1 steered past the axe and the ball: the ball drops behind the rider, rolls
    // past it and off the end of the built track, and its pipe goes back meanwhile. The ball runs
    // on until 8 s off the pipes end it, and with it the camera's shake.
    [Fact]
    public void ADodgedBallOutlivesItsPipeAndItsEndEndsTheShake()
    {
        PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish);
        Load(EuSceneType.eu_scene_forest, 1);
        Run(7.2f);
        Steer(KeyCode.A, 0.3f);
        Run(2.5f);
        Steer(KeyCode.D, 0.6f);
        Assert.Equal(1, Logged("[game] camera shakes", 3f));
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, GameMgr.Instance.m_euGameState);
        Assert.Equal(1, Logged("[game] camera shake ends", 10f));
    }

    // Desert level 2: the coffin stands in pipe 3 and the mummy runs out as the rider passes.
    [Fact]
    public void TheMummyRisesAsTheRiderPassesItsCoffin()
    {
        Load(EuSceneType.eu_scene_desert, 2);
        Run(10f);
        Animation anim = Placed("coffinWithMummy").Single().GetComponent<Animation>();
        Assert.Equal("originalState", anim.m_strPlaying);
        Run(1f);
        Assert.Equal("mummyRun", anim.m_strPlaying);
        Assert.Equal(2f, anim["mummyRun"].speed);
    }

    // Forest level 2: the cave over the fork (pipe 10) is the obstacle the cave data asks for, and
    // the rider slides through it into pipe 11 unharmed.
    [Fact]
    public void TheRiderPassesThroughTheForestCave()
    {
        Load(EuSceneType.eu_scene_forest, 2);
        Run(19.6f);
        Transform cave = Placed("cave").Single();
        Assert.NotNull(cave.GetComponent<ObsCave>());
        Assert.Equal(Pipe(10).position, cave.position);
        Assert.Equal(11, Player.GetInstance().m_oControlSlide.iCurPosPipeIndex);
        Assert.Equal(EuSlideState.eu_normal, Player.GetInstance().m_euSlideState);
        Assert.Equal(EU_GAME_STATE.enum_game_state_running, GameMgr.Instance.m_euGameState);
    }

    // Forest level 1: the small tree over pipe 0 drops its leaves as the rider passes under it.
    [Fact]
    public void TheLeavesFallAsTheRiderPassesUnderTheSmallTree()
    {
        Load(EuSceneType.eu_scene_forest, 1);
        Transform tree = Placed("leaves2").Single();
        Run(7.7f);
        foreach (Transform leaves in tree)
        {
            Assert.Equal("AnimLeaves", leaves.GetComponent<Animation>().m_strPlaying);
        }
        Assert.Equal(4, tree.childCount);
    }

    // City level 1: the rings CitePipeObjectData gives pipe id 11 stand on pipe 2 once it is built,
    // and go back with it.
    [Fact]
    public void TheCitysRingsStandOnTheirPipesAndGoBackWithThem()
    {
        Load(EuSceneType.eu_scene_city, 1);
        Assert.Empty(Placed("yuanhuan2"));
        Run(8.5f);
        Vector3[] arrRing = Placed("yuanhuan2").Select(t => Pipe(2).InverseTransformPoint(t.position)).OrderBy(v => v.z).ToArray();
        Assert.Equal(2, arrRing.Length);
        Assert.True(Vector3.Distance(new Vector3(0, 2.5f, 10), arrRing[0]) < 0.01f);
        Assert.True(Vector3.Distance(new Vector3(0, 2.5f, 30), arrRing[1]) < 0.01f);
        Run(3f);
        Assert.Single(Placed("yuanhuan2"));
    }
}
