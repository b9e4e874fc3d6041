// The scenery: SceneMgr dresses each pipe as PipeMgr hands it on, from the shipped data files,
// and gives it all back to the pools when the pipe is recovered.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
    // The game scene the obstacles wake in (prefab holders, GameMgr, rider): the city's, bare.
    public SceneryTests()
    {
        GameMgr.g_euSceneType = EuSceneType.eu_scene_city;
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
    }

    static readonly string[] OBSTACLES = { "axe", "barricade", "bear", "building", "coconut", "coffin", "gravel", "ball", "ice" };

    // A pipe as PipeMgr builds it: root "i_id_layer", its PosMid0, the body with the ComponentData.
    static ComponentData Pipe(int index, int id, Vector3 pos)
    {
        Transform root = new GameObject(index + "_" + id + "_" + index).transform;
        root.position = pos;
        Transform mid0 = new GameObject("PosMid0").transform;
        mid0.parent = root;
        mid0.localPosition = new Vector3(0, 0, 20);
        GameObject body = new GameObject(root.name);
        body.transform.parent = root;
        body.transform.localPosition = Vector3.zero;
        ComponentData data = body.AddComponent<ComponentData>();
        data.listVerticesLeft = Line(-3, 60);
        data.listVerticesRight = Line(3, 60);
        data.otherVerticesLeft = Line(12, 40);
        data.otherVerticesRight = Line(18, 40);
        return data;
    }

    static List<Vector3> Line(float x, int count) { return Enumerable.Range(0, count).Select(i => new Vector3(x, 0, i)).ToList(); }

    // The height the game builds its track at, from the start platform of the loaded scene.
    static float Height() { return GameObject.Find("StartPlatform").transform.position.y; }

    static List<ComponentData> Pipes(params int[] ids) { return ids.Select((id, i) => Pipe(i, id, new Vector3(1000 * i, Height(), 0))).ToList(); }

    // As PipeMgr.CreateSceneElem hands them on: index and id from the body's name.
    static void Dress(SceneMgr sceneMgr, List<ComponentData> pipes)
    {
        foreach (ComponentData data in pipes)
        {
            string[] arrName = data.transform.name.Split('_');
            sceneMgr.GenerateSceneElement(int.Parse(arrName[0]), int.Parse(arrName[1]), data);
        }
    }

    // The real hand-on, for a designed level: PipeMgr's own pipes are these.
    class Track : PipeMgr
    {
        public Track(List<ComponentData> pipes)
        {
            m_oDictComponentData = new Dictionary<int, ComponentData>();
            for (int i = 0; i < pipes.Count; i++) m_oDictComponentData.Add(i, pipes[i]);
        }
    }

    static IEnumerable<Transform> Active(string name)
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)");
    }

    static int Count(string name) { return Active(name).Count(); }

    static bool IsAt(string name, Vector3 pos) { return Active(name).Any(t => Vector3.Distance(t.position, pos) < 0.01f); }

    // What stands on a pipe: the obstacles and boards within reach of it.
    static List<string> OnPipe(ComponentData pipe)
    {
        return Object.FindObjectsOfType<Transform>()
            .Where(t => Vector3.Distance(t.position, pipe.transform.position) < 100f)
            .Select(t => t.name.Replace("(Clone)", ""))
            .Where(n => OBSTACLES.Contains(n) || n == "warnBoard").OrderBy(n => n).ToList();
    }

    static string Census()
    {
        return string.Join(",", Object.FindObjectsOfType<Transform>().GroupBy(t => t.name).OrderBy(g => g.Key).Select(g => g.Key + g.Count()));
    }

    static void RecoverAll(SceneMgr sceneMgr, int count)
    {
        for (int i = 0; i < count; i++) sceneMgr.RecoverSceneElement(i);
    }

    [Fact]
    public void ForestLevelPipesGetTheLevelsObstaclesSceneryGroundAndCaveAndGiveThemBack()
    {
        SceneMgr sceneMgr = new SceneMgr((int)EuSceneType.eu_scene_forest, 1, new[] { 0, 0, 0, 1 });
        List<ComponentData> pipes = Pipes(1, 4, 10, 14);
        string strBefore = Census();
        Dress(sceneMgr, pipes);

        // Obstacle2_1: pipe 0 an axe, pipe 1 a bear with its board; relative to the pipe.
        Assert.True(IsAt("axe", pipes[0].transform.TransformPoint(new Vector3(1.5f, 1, 30))));
        Assert.Equal(new[] { "bear", "warnBoard" }, OnPipe(pipes[1]));
        // 2_1: the hand-placed medium tree of pipe 0, at its world pose, 8 below the track.
        Assert.True(IsAt("mediumTree", pipes[0].transform.position + new Vector3(9, -8, 20)));
        // GroundRelativePosData, pipe id 1: a relic and a far tree with the prospect texture.
        Assert.True(IsAt("relics1", pipes[0].transform.parent.TransformPoint(new Vector3(8, -3, 10))));
        Assert.Equal("prospect_tree", Active("farTree").Single().GetComponent<Renderer>().sharedMaterial.mainTexture.name);
        // Ground under every pipe, the cave where the flag is 1, a dead tree on the surround pipe.
        Assert.Equal(4, Count("ground"));
        Assert.True(IsAt("cave", pipes[3].transform.position));
        Assert.True(IsAt("deadTree1", pipes[1].transform.position));
        Assert.True(GameObject.Find("2_1").transform.childCount > 20);

        RecoverAll(sceneMgr, 4);
        Assert.Equal(strBefore, Census());
    }

    [Fact]
    public void DesertAndGlacierLevelPipesAreDressedByTheirFlags()
    {
        GameMgr.g_euSceneType = EuSceneType.eu_scene_desert;
        List<ComponentData> pipes = Pipes(1, 2, 3);
        new Track(pipes).CreateSceneElem((int)EuSceneType.eu_scene_desert, 1, new[] { 0, 1, 0 });
        Assert.True(IsAt("coffin", pipes[0].transform.TransformPoint(new Vector3(1.5f, 0, 30))));
        Assert.True(IsAt("statueGuard", pipes[0].transform.position + new Vector3(6, 0, 15)));
        // Palace ground and the pipe-relative props only where the flag is 0: pipe 1 (id 2) has
        // no guard statue of its own.
        Assert.Equal(2, Count("ground"));
        Assert.True(IsAt("torch", pipes[0].transform.parent.TransformPoint(new Vector3(5, 1, 10))));
        Assert.Equal(1, Count("statueGuard"));
        Assert.True(IsAt("statueDog", pipes[2].transform.parent.TransformPoint(new Vector3(-6, 0, 20))));

        GameMgr.g_euSceneType = EuSceneType.eu_scene_glacier_jokul;
        SceneMgr glacier = new SceneMgr((int)EuSceneType.eu_scene_glacier_jokul, 1, new[] { 2, 0, 1 });
        // 4_1's props are laid out when the level loads, with their scale.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Active("pine_tree1").Single(t => Vector3.Distance(t.position, new Vector3(14, Height() - 3.2f, 60)) < 0.01f).localScale);
        pipes = Pipes(1, 2, 14);
        string strBefore = Census();
        Dress(glacier, pipes);
        Assert.True(IsAt("gravel", pipes[0].transform.TransformPoint(new Vector3(1.5f, 0, 30))));
        Assert.True(IsAt("snowfield", pipes[0].transform.position));
        Assert.True(IsAt("cave", pipes[2].transform.position));
        // Rocks and pines line only the snowfield pipe.
        Assert.True(Count("rock2") + Count("pine_tree2") > 0);
        Assert.True(Active("rock2").Concat(Active("pine_tree2")).All(t => t.position.x < 500));
        RecoverAll(glacier, 3);
        Assert.Equal(strBefore, Census());

        // A pipe past the end of the cave data gets no ground and no rocks or pines.
        ComponentData extra = Pipe(3, 2, new Vector3(3000, Height(), 0));
        glacier.GenerateSceneElement(3, 2, extra);
        Assert.Equal(0, Count("snowfield") + Count("rock2") + Count("pine_tree2"));
    }

    [Fact]
    public void EndlessPipesOfEachThemeGetTheirSceneryAndGiveItBack()
    {
        GameMgr.g_euLevelType = EuLevelType.eu_endless_level;
        SceneMgr forest = new SceneMgr((int)EuSceneType.eu_scene_forest, 0, null);
        List<ComponentData> pipes = Pipes(1, 14, 15, 2);
        string strBefore = Census();
        forest.ResetEndlessObstacleHard(new[] { 1, 14, 15, 2 }, 1);
        Dress(forest, pipes);
        Assert.Equal(4, Count("ground"));
        Assert.Equal(2, Count("cave"));
        Assert.Equal(1, Count("relics1"));
        // The falls of a cave run stand once, its PosMid1 on the first cave pipe's PosMid0.
        Transform falls = Active("falls").Single();
        Assert.Equal(pipes[1].transform.parent.FindChild("PosMid0").position, falls.FindChild("PosMid1").position);
        RecoverAll(forest, 4);
        Assert.Equal(strBefore, Census());

        SceneMgr glacier = new SceneMgr((int)EuSceneType.eu_scene_glacier_jokul, 0, null);
        pipes = Pipes(1, 14);
        strBefore = Census();
        Dress(glacier, pipes);
        Assert.True(IsAt("snowfield", pipes[0].transform.position));
        Assert.True(IsAt("cave", pipes[1].transform.position));
        RecoverAll(glacier, 2);
        Assert.Equal(strBefore, Census());

        SceneMgr desert = new SceneMgr((int)EuSceneType.eu_scene_desert, 0, null);
        pipes = Pipes(1, 2);
        strBefore = Census();
        Dress(desert, pipes);
        Assert.Equal(2, Count("ground"));
        Assert.True(IsAt("statueGuard", pipes[1].transform.parent.TransformPoint(new Vector3(6, 0, 20))));
        // No difficulty was set for this run, so the pipes get only their boards.
        Assert.Equal(new[] { "warnBoard" }, OnPipe(pipes[0]));
        RecoverAll(desert, 2);
        Assert.Equal(strBefore, Census());
    }

    [Fact]
    public void AtStepFourTheShippedTablePutsTheOneHardObstacleOnTheLastPipe()
    {
        GameMgr.g_euLevelType = EuLevelType.eu_endless_level;
        SceneMgr sceneMgr = new SceneMgr((int)EuSceneType.eu_scene_forest, 0, null);
        int[] ids = { 1, 2, 3, 5, 6, 8, 9, 12, 13, 16 };
        // Step 4 over ten pipes: 5 easy, 4 normal, 1 hard; Obstacle2_1's pipes 0-2 are the easy and
        // normal cells (axe, bear, gravel), pipes 3-4 the hard ones (building, ball).
        sceneMgr.ResetEndlessObstacleHard(ids, 4);
        List<ComponentData> pipes = Pipes(ids);
        Dress(sceneMgr, pipes);
        for (int i = 0; i < ids.Length; i++)
        {
            List<string> on = OnPipe(pipes[i]);
            Assert.Equal(1, on.Count(n => n == "warnBoard"));
            bool bHard = on.Contains("building") || on.Contains("ball");
            Assert.Equal(i == ids.Length - 1, bHard);
            Assert.True(bHard || on.Contains("axe") || on.Contains("bear") || on.Contains("gravel"));
        }
    }

    [Fact]
    public void EveryPipeThatCanHoldAnObstacleGetsOneExceptAfterTheSpeedUpPipe()
    {
        GameMgr.g_euLevelType = EuLevelType.eu_endless_level;
        SceneMgr sceneMgr = new SceneMgr((int)EuSceneType.eu_scene_glacier_jokul, 0, null);
        // Step 1 over three pipes: 0.7 and 0.3 of three must still make three obstacles.
        sceneMgr.ResetEndlessObstacleHard(new[] { 1, 2, 3 }, 1);
        List<ComponentData> pipes = Pipes(1, 2, 3, 4, 23, 5, 23, 5);
        Dress(sceneMgr, pipes.GetRange(0, 6));
        for (int i = 0; i < 3; i++) Assert.NotEqual(new[] { "warnBoard" }, OnPipe(pipes[i]));
        // Pipe 4 never holds one, and the queue is spent by the speed-up pipe 23.
        Assert.Equal(new[] { "warnBoard" }, OnPipe(pipes[3]));
        Assert.Equal(new[] { "warnBoard" }, OnPipe(pipes[4]));

        // A new run: the pipe after the speed-up pipe gets only its board.
        sceneMgr.ResetEndlessObstacleHard(new[] { 23, 5 }, 1);
        Dress(sceneMgr, pipes.GetRange(6, 2));
        Assert.NotEqual(new[] { "warnBoard" }, OnPipe(pipes[6]));
        Assert.Equal(new[] { "warnBoard" }, OnPipe(pipes[7]));
    }

    // GameMgr hands the level's cave data on: glacier level 1 lays snowfields under its pipes.
    [Fact]
    public void TheGlacierGameSceneLaysItsLevelsSnowfields()
    {
        GameMgr.g_euSceneType = EuSceneType.eu_scene_glacier_jokul;
        Application.LoadLevel(CommonData.GAME_SCENE_NAME);
        Assert.Equal(2, Count("snowfield"));
    }

    // Glacier level 1's ice trap on a pipe of the running track: a second later its danger marker
    // lies on the pipe; the rider springs the trap, and the landed ice gives the marker back.
    [Fact]
    public void APlacedIceTrapMarksThePipeAndItsMarkerComesBackWhenTheIceLands()
    {
        ComponentData pipe = GameMgr.Instance.m_oPipeMgr.GetCurComponentData(1);
        new SceneMgr((int)EuSceneType.eu_scene_glacier_jokul, 1, SceneMgr.LoadCaveData(EuSceneType.eu_scene_glacier_jokul, 1)).GenerateSceneElement(5, 4, pipe);
        Transform ice = Active("ice").Single();
        Assert.True(IsAt("ice", pipe.transform.TransformPoint(new Vector3(0, 0, 17))));
        Run(1.1f);
        GameObject objMarker = GameObject.Find("RevealDanger(Clone)");
        Assert.True(ice.InverseTransformPoint(objMarker.transform.position).magnitude < 0.5f);
        Run(10f);
        Assert.False(ice.GetComponent<Collider>().enabled);
        Assert.False(objMarker.activeSelf);
        Assert.Same(objMarker, RevealDangerMgr.Instance.Pop());
    }
}
