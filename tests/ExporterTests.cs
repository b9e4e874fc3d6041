// The editor exporters, dropped on a laid-out scene root as the designer does: Awake writes the
// data file under ./Assets/Resources (here a temp folder), and the scenery loaders read it back.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test gets its own working folder. The constructor creates Assets/Resources with both data
/// subfolders and points the current directory and Resources.Root at it, so exporters writing
/// relative paths and loaders reading through Resources meet on the same files. Dispose puts both
/// back and deletes the folder.
/// </summary>
public class ExporterTests : GameTest, IDisposable
{
    readonly string m_strOldDir = Directory.GetCurrentDirectory();
    /// <summary>
    /// A new Guid for each instance keeps one test's written files out of another's folder.
    /// </summary>
    readonly string m_strDir = Path.Combine(Path.GetTempPath(), "exporters_" + Guid.NewGuid().ToString("N"));
    readonly string m_strOldRoot = Resources.Root;

    // The editor's working folder, whose Assets/Resources the game then loads from.
    public ExporterTests()
    {
        // Created up front so the exporters' writes under these subfolders have a folder to go to.
        Directory.CreateDirectory(Path.Combine(m_strDir, "Assets/Resources/Data/SceneData"));
        Directory.CreateDirectory(Path.Combine(m_strDir, "Assets/Resources/Data/ToolData"));
        Directory.SetCurrentDirectory(m_strDir);
        Resources.Root = Path.Combine(m_strDir, "Assets/Resources");
    }

    public void Dispose()
    {
        Resources.Root = m_strOldRoot;
        Directory.SetCurrentDirectory(m_strOldDir);
        // The recursive delete also removes every data file the test wrote.
        Directory.Delete(m_strDir, true);
    }

    /// <summary>
    /// With worldPositionStays false and localPosition set after, pos is in the parent's frame; a
    /// null parent gives a root object at pos.
    /// </summary>
    static Transform Place(Transform parent, string name, Vector3 pos)
    {
        Transform trs = new GameObject(name).transform;
        trs.SetParent(parent, false);
        trs.localPosition = pos;
        return trs;
    }

    /// <summary>
    /// The Euler angles are local, and the scale is the same on all three axes.
    /// </summary>
    static Transform Place(Transform parent, string name, Vector3 pos, Vector3 euler, float scale)
    {
        Transform trs = Place(parent, name, pos);
        trs.localEulerAngles = euler;
        trs.localScale = new Vector3(scale, scale, scale);
        return trs;
    }

    // The copies the loader placed, by prefab name.
    static Transform[] Placed(string name)
    {
        // The loaders' copies carry the prefab name with "(Clone)" after it, so only placed copies
        // match, not the laid-out originals.
        return Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)").ToArray();
    }

    static void AssertPose(Vector3 pos, Quaternion rot, Vector3 scale, Transform trs)
    {
        // Positions get a small tolerance because the files hold rounded numbers, as 0.1234
        // written as 0.123 shows below. Rotations are compared by their forward and up vectors,
        // which holds whichever of the two equal quaternions, q or -q, the loader builds.
        Assert.True(Vector3.Distance(pos, trs.position) < 0.002f, pos + " " + trs.position);
        Assert.True(Vector3.Distance(rot * Vector3.forward, trs.rotation * Vector3.forward) < 0.001f);
        Assert.True(Vector3.Distance(rot * Vector3.up, trs.rotation * Vector3.up) < 0.001f);
        Assert.Equal(scale, trs.localScale);
    }

    /// <summary>
    /// A relative path, read against the working folder the constructor set.
    /// </summary>
    static string Written(string file) { return File.ReadAllText("Assets/Resources/Data/" + file + ".txt"); }

    [Fact]
    public void ToolDataTakesThePropIdFromTheMaterialAndSkipsUnknownMaterials()
    {
        Transform root = new GameObject("2_1").transform;
        // In the expected "2,3,5,7|2,0,6,8|", each name's second field is replaced by its
        // material's index in arrToolMaterial: 3 for 2_1_5_7 and 0 for 2_0_6_8. The "water"
        // material is in no entry, so 2_4_1_1 leaves no record.
        string[] arrNameMat = { "2_1_5_7:" + CommonData.arrToolMaterial[3], "2_0_6_8:" + CommonData.arrToolMaterial[0], "2_4_1_1:water" };
        foreach (string s in arrNameMat)
        {
            string[] arr = s.Split(':');
            Place(root, arr[0], Vector3.zero).gameObject.AddComponent<Renderer>().sharedMaterial = new Material { name = arr[1] };
        }
        // Adding the exporter runs its Awake, so the file under the root's name is written before
        // the next line reads it.
        root.gameObject.AddComponent<SaveToolData>();
        Assert.Equal("2,3,5,7|2,0,6,8|", Written("ToolData/2_1"));
    }

    [Fact]
    public void CityPipeObjectsAreWrittenPerPipeNumberWithTheirLocalPose()
    {
        Transform root = new GameObject("City").transform;
        Place(root, "StartPlatform", Vector3.zero);
        // NewComponent0 gives records starting with 1 and NewComponent2 with 3. The second
        // record's position is yuanhuan2's pose local to its holder, rounded to three places.
        // StartPlatform, the lamp and the holder give no record.
        Place(Place(root, "NewComponent0", new Vector3(0, 0, 50)), "yuanhuan2", new Vector3(1, 2.5f, -3), new Vector3(0, 90, 0), 2);
        Transform pipe2 = Place(root, "NewComponent2", new Vector3(0, 0, 90));
        Place(pipe2, "lamp", Vector3.zero);
        Place(Place(pipe2, "holder", Vector3.one), "yuanhuan2", new Vector3(0.1234f, 0, 4));
        root.gameObject.AddComponent<SaveCityPipeChildrenObject>();
        Assert.Equal("1,0,1,2.5,-3,0,90,0,2,2, 2|3,0,0.123,0,4,0,0,0,1,1, 1|", Written("SceneData/CitePipeObjectData"));
    }

    [Fact]
    public void ForestSceneDataIsPlacedBackOnItsPipeAtTheLaidOutWorldPose()
    {
        // The root carries the load path as its name, and after the export only its last part,
        // 2_1, is left.
        Transform root = new GameObject("Data/SceneData/2_1").transform;
        Transform section = Place(root, "3", new Vector3(10, 0, 0), new Vector3(0, 90, 0), 1);
        Transform tree = Place(section, "mediumTree", new Vector3(1.23456f, -8, 20), new Vector3(0, 45, 0), 2);
        // The "(Clone)" suffix is dropped on export, so this comes back as a deadTree1 copy.
        Transform dead = Place(section, "deadTree1(Clone)", new Vector3(0, 0, 5));
        Place(section, "bridge", Vector3.zero);
        Place(Place(root, "5", Vector3.zero), "mushroom", Vector3.zero);
        root.gameObject.AddComponent<SaveSceneData>();
        Assert.Equal("2_1", root.name);
        // World poses are taken before the root is destroyed, since they are the poses the loader
        // must reproduce.
        Vector3 vtTree = tree.position, vtDead = dead.position;
        Quaternion qTree = tree.rotation, qDead = dead.rotation;
        Object.DestroyImmediate(root.gameObject);

        // As ForestScene.LoadFileData reads it, and dresses pipe 3 with it.
        string[] arrPath = SceneMgr.GetSceneElem(EuSceneType.eu_scene_forest).Select(n => "Scene/Forest/" + n).ToArray();
        // Only pipe 3 is dressed, so the mushroom laid out on pipe 5 gets no copy.
        new ScenePoolMgr(arrPath, "Data/SceneData/2_1").CreateElem(3);
        // The tree's local scale 2 under a section of scale 1 gives (2,2,2).
        AssertPose(vtTree, qTree, new Vector3(2, 2, 2), Placed("mediumTree").Single());
        AssertPose(vtDead, qDead, Vector3.one, Placed("deadTree1").Single());
        Assert.Empty(Placed("mushroom"));
    }

    [Fact]
    public void GlacierSceneDataIsLaidOutWhenTheLevelLoads()
    {
        Transform root = new GameObject("4_2").transform;
        Transform pine = Place(root, "pine_tree1", new Vector3(14, -3.2f, 60), new Vector3(0, 180, 0), 1.5f);
        Transform rock = Place(root, "rock2(Clone)", new Vector3(-7.5f, 1, 33), new Vector3(10, 20, 0), 1);
        Place(root, "StartPlatform", Vector3.zero);
        root.gameObject.AddComponent<SaveSceneData>();
        Object.DestroyImmediate(root.gameObject);

        // Building the SceneMgr for the glacier lays out the file at once, with no per-pipe call.
        // The root stood at the origin unrotated, so the local poses the destroyed transforms
        // still hold are the world poses expected.
        new SceneMgr((int)EuSceneType.eu_scene_glacier_jokul, 2, new[] { 2 });
        AssertPose(pine.position, pine.rotation, pine.localScale, Placed("pine_tree1").Single());
        AssertPose(rock.position, rock.rotation, Vector3.one, Placed("rock2").Single());
    }

    [Fact]
    public void PipeRelativePropsAndRelicsAreExportedPerPipeIdAndPlacedOnEveryPipeOfThatId()
    {
        Transform root = new GameObject("Pipes").transform;
        Place(Place(root, "StartPlatform", Vector3.zero), "statueGuard", Vector3.zero);
        // Named as index 0 of pipe id 5; the children's offsets are stored relative to this pipe's
        // pose, not to the world.
        Transform pipe = Place(root, "0_5_0", new Vector3(3, -40, 200), new Vector3(0, 30, 0), 1);
        Place(pipe, "statueDog", new Vector3(-6, 0, 20));
        Place(pipe, "torch(Clone)", new Vector3(5, 1, 10), new Vector3(0, 90, 0), 2);
        Place(pipe, "relics2", new Vector3(8, -3, 10));
        Place(pipe, "farTree(Clone)", new Vector3(-20, 0, 30), Vector3.zero, 3);
        Place(pipe, "stone1(Clone)", new Vector3(9, 0, 0));
        root.gameObject.AddComponent<SaveEgyptDesertData>();
        root.gameObject.AddComponent<SaveRelicsData>();
        Object.DestroyImmediate(root.gameObject);

        // Pipe index 7 of id 5, elsewhere on the track.
        Transform trsPipe = Place(null, "7_5_0", new Vector3(0, -90, 500), new Vector3(0, -45, 0), 1);
        new EgyptRelativePosElemMgr().CreateElement(EuSceneType.eu_scene_desert, trsPipe, 5, 7);
        AssertPose(trsPipe.TransformPoint(new Vector3(-6, 0, 20)), trsPipe.rotation, Vector3.one, Placed("statueDog").Single());
        // The torch keeps its own 90° turn on top of the pipe's rotation, and its scale 2.
        AssertPose(trsPipe.TransformPoint(new Vector3(5, 1, 10)), trsPipe.rotation * Quaternion.Euler(0, 90, 0), new Vector3(2, 2, 2), Placed("torch").Single());
        Assert.Empty(Placed("statueGuard"));

        GroundDependPipeElemMgr relics = new GroundDependPipeElemMgr(new Texture2D { name = "prospect_tree" });
        // Id 4 has no exported data, so nothing is placed.
        relics.CreateElement(EuSceneType.eu_scene_forest, trsPipe, 4, 6);
        Assert.Empty(Placed("relics2"));
        relics.CreateElement(EuSceneType.eu_scene_forest, trsPipe, 5, 7);
        AssertPose(trsPipe.TransformPoint(new Vector3(8, -3, 10)), trsPipe.rotation, Vector3.one, Placed("relics2").Single());
        AssertPose(trsPipe.TransformPoint(new Vector3(-20, 0, 30)), trsPipe.rotation, new Vector3(3, 3, 3), Placed("farTree").Single());
        // Only a far tree is matched as a copy: a copied stone is not exported.
        Assert.Empty(Placed("stone1"));
    }
}
