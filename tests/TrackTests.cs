using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests : GameTest
{
    // Start cushion, straight, the fork, two pipes and an end on its first branch, then the
    // other branch from the fork's second exit.
    static readonly int[] FORK_LAYOUT = { 1, 3, 10, 2, 7, 99, 4, 7 };

    static void Holders(EuSceneType euScene)
    {
        GameMgr.g_euSceneType = euScene;
        Host.PrefabHolders().SetActive(true);
    }

    static List<string> Children(string root)
    {
        List<string> list = new List<string>();
        foreach (Transform child in GameObject.Find(root).transform) list.Add(child.name);
        return list;
    }

    static int Active(Transform parent)
    {
        int count = 0;
        foreach (Transform child in parent) if (child.gameObject.activeSelf) count++;
        return count;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void TheWholeTrackIsBuiltDepthFirstWithAnEndAfterEachBranch()
    {
        Holders(EuSceneType.eu_scene_glacier_jokul);
        PipeMgr mgr = new PipeMgr(300, FORK_LAYOUT, EuSceneType.eu_scene_glacier_jokul, 1);

        // The other branch starts again one layer past the fork.
        List<string> names = Children("PipeRoot4_1");
        Assert.Contains("StartPlatform", names);
        Assert.Equal(new[] { "0_1_0", "1_3_1", "2_10_2", "3_2_3", "4_7_4", "6_4_3", "7_7_4" },
            names.Where(n => n.Contains("_")).ToArray());
        Assert.Equal(2, names.Count(n => n == "EndLine"));
        Assert.Equal(2, names.Count(n => n == "EndPool(Clone)"));
        Assert.Equal(new[] { 3, 6 }, mgr.m_dictPipeIndexOfLayerData[3].GetPipeIdList());
        Assert.Equal(8, mgr.GetPipeCount());
        Assert.Equal(99, mgr.GetCurPipeId(5));

        // The body the rider's ray hits carries the pipe's name, the pipe layer and the tracks.
        Transform body = GameObject.Find("PipeRoot4_1/2_10_2/2_10_2").transform;
        Assert.Equal(9, body.gameObject.layer);
        Assert.Same(mgr.GetCurPipeData(2), body.GetComponent<ComponentData>());

        // Each pipe hangs on the exit of the one before: the platform's exit, 10 ahead, slopes down
        // 3 degrees, the straights are 40 long, the fork's second exit is 4 right, turned 10.
        Quaternion slope = Quaternion.Euler(3, 0, 0);
        Vector3 vtUp = new Vector3(0, 0.2f, 0), vtFork = new Vector3(0, 300, 10) + slope * new Vector3(0, 0, 80);
        Near(new Vector3(0, 300, 10) + slope * new Vector3(0, 0, 3) + vtUp, mgr.GetRolerInitPos());
        Near(new Vector3(0, 300, 10) + slope * new Vector3(0, 0, 41) + vtUp, mgr.GetRolerPosInCurPipe(1, 1));
        Vector3 vtForward = slope * Quaternion.Euler(0, 10, 0) * Vector3.forward;
        Near(vtFork + slope * new Vector3(4, 0, 40) + vtForward + vtUp, mgr.GetRolerPosInCurPipe(6, 3));
        Near(vtForward, mgr.GetRolerAngleInCurPipe(6, 3));

        // The guide points run along the fork's first branch, and then on into the next pipe.
        Near(vtFork, mgr.GetNextPoint(2, 2));
        Near(vtFork + slope * new Vector3(-1, 0, 10), mgr.GetNextPoint(2, 2));
        Assert.Equal(5, mgr.GetCurPipeData(2).otherVerticesMid.Count);
        for (int i = 0; i < 3; i++) mgr.GetNextPoint(2, 2);
        Assert.False(mgr.ExistNextPoint(2));
        Near(vtFork + slope * new Vector3(-4, 0, 40), mgr.GetNextPoint(2, 2));

        // Past the last point of the branch's last pipe the end (a 99) has no point: none is given.
        while (mgr.ExistNextPoint(4)) mgr.GetNextPoint(4, 4);
        Assert.Equal(Vector3.zero, mgr.GetNextPoint(4, 4));
    }

    // A pipe piece whose model has vertices x = -3, 0, 3 at 3, 5, 7 and 6, 4 at 4, 8, ending at
    // vertex 14's z of -10; Pop reads its tracks from them.
    static ComponentData Popped(string strName)
    {
        GameObject prefab = new GameObject(strName);
        prefab.AddComponent<ComponentData>();
        Vector3[] arrVert = new Vector3[15];
        arrVert[3] = new Vector3(-3, 0, 0); arrVert[5] = Vector3.zero; arrVert[7] = new Vector3(3, 0, 0);
        arrVert[4] = new Vector3(4, 0, 0); arrVert[6] = new Vector3(-4, 0, 0); arrVert[8] = new Vector3(0, 0, 5);
        arrVert[14] = new Vector3(0, 0, -10);
        prefab.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = arrVert };
        return new Pipe("Pipe/" + strName, prefab).Pop().GetComponent<ComponentData>();
    }

    [Fact]
    public void PipeTracksReadFromTheModelKeepTheirSidesAndGoOn()
    {
        // The switch's end: the middle track goes out to x 50 and back, always forward.
        List<Vector3> mid = Popped("NewComponent22").listVerticesMid;
        Assert.Equal(11, mid.Count);
        for (int i = 1; i < mid.Count; i++) Assert.True(mid[i].z > mid[i - 1].z, "point " + i + " " + mid[i]);

        // The connecting straight's fixed end point keeps each track on its own side.
        ComponentData data = Popped("NewComponent23");
        Assert.Equal(-3f, data.listVerticesLeft.Last().x);
        Assert.Equal(0f, data.listVerticesMid.Last().x);
        Assert.Equal(3f, data.listVerticesRight.Last().x);
    }

    [Fact]
    public void TheIncrementalTrackGrowsAsTheRiderGoesAndReusesRecycledPipes()
    {
        Holders(EuSceneType.eu_scene_forest);
        SelectLevelUI.g_SelectLevelId = 1;
        PipeMgr mgr = new PipeMgr(300, new[] { 1, 3, 2, 3, 10, 2, 7, 99, 4, 7 }, EuSceneType.eu_scene_forest);
        Transform root = GameObject.Find("PipeRoot2_1").transform;
        GameObject pipe1 = root.FindChild("1_3_1").gameObject;
        Assert.Null(root.FindChild("2_2_2"));

        // Forest tools on an id-3 pipe: three coins and a bucket on the left track.
        Transform props = GameObject.Find("PropRoot").transform;
        Assert.Equal(4, Active(props));
        Assert.Single(props.GetComponentsInChildren<Bucket>());
        Near(mgr.GetCurPipeData(1).transform.TransformPoint(mgr.GetCurPipeData(1).listVerticesLeft[1]),
            props.GetChild(0).position);

        mgr.CreateNextPipe(0);
        Assert.NotNull(root.FindChild("2_2_2"));
        mgr.DeleteOldPipe(1);
        Assert.False(pipe1.activeSelf);
        Assert.NotNull(pipe1.transform.FindChild("NewComponent2"));
        Assert.Equal(0, Active(props));

        // The next id-3 pipe is the recycled one, with its tools back on it.
        mgr.CreateNextPipe(1);
        Assert.Same(pipe1, root.FindChild("3_3_3").gameObject);
        Assert.True(pipe1.activeInHierarchy);
        Assert.Equal(4, Active(props));
        Assert.Equal(4, props.childCount);

        // After the fork the other side's first pipe is laid at once; on level 1 the tutorial
        // steps sit at the entries of layers 2 and 5.
        mgr.CreateNextPipe(2);
        mgr.CreateNextPipe(3);
        Assert.NotNull(root.FindChild("8_4_5"));
        Assert.NotNull(root.FindChild("5_2_5"));
        Assert.NotNull(root.FindChild("TutorialStep2"));
        Assert.NotNull(root.FindChild("TutorialStep5"));

        // The first branch ends in a pool; later calls on it build nothing more.
        mgr.CreateNextPipe(4);
        mgr.CreateNextPipe(5);
        Assert.Equal(1, Children("PipeRoot2_1").Count(n => n == "EndLine"));
        int iCount = root.childCount;
        mgr.CreateNextPipe(6);
        Assert.Equal(iCount, root.childCount);

        // Riding into the other side, its next pipe follows one layer on, then its end.
        mgr.CreateNextPipe(8);
        Assert.NotNull(root.FindChild("9_7_6"));
        mgr.CreateNextPipe(9);
        Assert.Equal(2, Children("PipeRoot2_1").Count(n => n == "EndLine"));
    }
}
