using System.Collections.Generic;
using UnityEngine;

// The game scene's manager: builds the chosen level's track and scenery, owns the run's state
// (idle while the rider runs up, countdown, running, pause, end), streams and recycles the pipes
// as the rider passes them, plays the run's sounds, and revives the rider.
public class GameMgr : MonoBehaviour
{
    public static EuLevelType g_euLevelType = EuLevelType.eu_normal_level;
    public static EuSceneType g_euSceneType = EuSceneType.eu_scene_forest;

    // The start platform's height; the track runs down from it.
    const int INIT_HEIGHT = 300;
    // Pipes this many layers behind the rider go back to their pools.
    const int RECOVER_LAYER_BEHIND = 2;
    // Endless mode's pieces: those Data/EndlessObstacleData gives obstacles and those the endless
    // code names (4, 7 and 11 without obstacles, forest's caves 14-16), but the fork 10, as a batch
    // has no second branch. A batch draws this many.
    static readonly int[] ENDLESS_PIPE_ID = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 23 };
    const int ENDLESS_BATCH_PIPES = 10;

    static GameMgr _instance;
    public static GameMgr Instance {
        get { return _instance; }
    }

    public EU_GAME_STATE m_euGameState = EU_GAME_STATE.enum_game_state_idle;
    public PipeMgr m_oPipeMgr;
    SceneMgr m_oSceneMgr;
    // The pipes whose scenery is placed, by pipe index.
    bool[] m_arrDressed;
    // Endless mode's batches so far; the obstacles' difficulty rises with each.
    int m_iEndlessStep;

    Common.ActionDelegate m_dgReviveEvent;
    Dictionary<EuAudioType, AudioSource> m_dictAudio = new Dictionary<EuAudioType, AudioSource>();

    void Awake()
    {
        _instance = this;
        Time.timeScale = 1f;
        // The track is built a pipe ahead of the rider: the start platform and the first two now.
        // The level's track is the scene's own level, counted from 1.
        // Endless mode's track is its first batch.
        int iLevelId = SelectUI.m_iSelectLevelIndex + 1;
        bool bEndless = g_euLevelType == EuLevelType.eu_endless_level;
        int[] arrPipeNum = bEndless ? NextEndlessBatch() : LoadPipeNum(g_euSceneType, iLevelId);
        m_oPipeMgr = new PipeMgr(INIT_HEIGHT, arrPipeNum, g_euSceneType);
        m_oSceneMgr = new SceneMgr((int)g_euSceneType, iLevelId, SceneMgr.LoadCaveData(g_euSceneType, iLevelId));
        // Endless mode mixes its obstacles' difficulty over the batch's pipes.
        if (bEndless) {
            m_oSceneMgr.ResetEndlessObstacleHard(arrPipeNum, m_iEndlessStep);
        }
        m_arrDressed = new bool[m_oPipeMgr.GetPipeCount()];
        DressNewPipes();
        if (SubTutorial.g_bGuidInOneLevel && SelectLevelUI.g_SelectLevelId == 1) {
            new SubTutorial();
        }
        UIMgr.Instance.InitUIParent();
        UIMgr.Instance.ActiveGameControlUI();
        // Endless mode and the special levels show their own screen over the run, with its pause
        // button; the run's end shows it again without.
        if (bEndless) {
            EndlessModeUI.m_bShowPauseBtn = true;
            UIMgr.Instance.ActiveEndlessModeEndUI();
        } else if (g_euLevelType == EuLevelType.eu_special_level_coin || g_euLevelType == EuLevelType.eu_special_level_gems) {
            SpecialLevelUI.m_bShowPauseBtn = true;
            UIMgr.Instance.ActivesSpecialLevelUI();
        }
        Debug.Log(string.Format("[game] level {0}: {1} level {2}, {3} pipes", SelectLevelUI.g_SelectLevelId, g_euSceneType, iLevelId, m_oPipeMgr.GetPipeCount()));
    }

    // A level's pipe ids, from Data/PipeData/{scene type}_{level id}: ids separated by ','.
    static int[] LoadPipeNum(EuSceneType sceneType, int iLevelId)
    {
        TextAsset data = Resources.Load(string.Format("Data/PipeData/{0}_{1}", (int)sceneType, iLevelId)) as TextAsset;
        string[] arrId = data.text.Trim().Split(',');
        int[] arrPipeNum = new int[arrId.Length];
        for (int i = 0; i < arrId.Length; ++i) {
            arrPipeNum[i] = ConvertType.ToInt(arrId[i].Trim());
        }
        return arrPipeNum;
    }

    // The next endless batch, drawn from the pieces; it counts one step up.
    int[] NextEndlessBatch()
    {
        int[] arrBatch = new int[ENDLESS_BATCH_PIPES];
        for (int i = 0; i < arrBatch.Length; i++) {
            arrBatch[i] = ENDLESS_PIPE_ID[Random.Range(0, ENDLESS_PIPE_ID.Length)];
        }
        m_iEndlessStep++;
        Debug.Log(string.Format("[game] endless step {0}: pipes {1} appended", m_iEndlessStep, string.Join(",", arrBatch)));
        return arrBatch;
    }

    void OnDestroy()
    {
        if (_instance == this) {
            _instance = null;
        }
    }

    public Vector3 GetBeginSlidePos()
    {
        return m_oPipeMgr.GetRolerInitPos();
    }

    // The rider entered a pipe: the next pipe is built and dressed, and the pipes two layers
    // behind go back to their pools with their scenery.
    public void CreateAndRecover(int iIndex, int iId, int iLayer)
    {
        Debug.Log(string.Format("[game] pipe {0}_{1}_{2} entered", iIndex, iId, iLayer));
        m_oPipeMgr.CreateNextPipe(iIndex);
        DressNewPipes();
        // Endless mode: once a batch's last pipe is built, the next batch follows it.
        if (g_euLevelType == EuLevelType.eu_endless_level && iIndex + 2 >= m_oPipeMgr.GetPipeCount()) {
            int[] arrBatch = NextEndlessBatch();
            m_oPipeMgr.AppendPipeNum(arrBatch);
            m_oSceneMgr.ResetEndlessObstacleHard(arrBatch, m_iEndlessStep);
            System.Array.Resize(ref m_arrDressed, m_oPipeMgr.GetPipeCount());
        }
        LayerPipeIndex oldPipes;
        if (!m_oPipeMgr.m_dictPipeIndexOfLayerData.TryGetValue(iLayer - RECOVER_LAYER_BEHIND, out oldPipes)) {
            return;
        }
        foreach (int iOld in oldPipes.GetPipeIdList()) {
            m_oPipeMgr.DeleteOldPipe(iOld);
            m_oSceneMgr.RecoverSceneElement(iOld);
            Debug.Log("[game] pipe " + iOld + " recycled");
        }
    }

    void DressNewPipes()
    {
        for (int i = 0; i < m_arrDressed.Length; i++) {
            ComponentData data = m_oPipeMgr.GetCurComponentData(i);
            if (data != null && !m_arrDressed[i]) {
                m_arrDressed[i] = true;
                m_oSceneMgr.GenerateSceneElement(i, m_oPipeMgr.GetCurPipeId(i), data);
            }
        }
    }

    // The pipe queries of the rider's slide, by the pipe it is in.
    public Vector3 GetCurStandDir(int iPipeIndex, int iPipeLayer, out Vector3 vtRight)
    {
        return m_oPipeMgr.GetCurDirect(iPipeIndex, iPipeLayer, out vtRight);
    }

    public void ResetCurPipeSlidePointIndex(int iPipeIndex, int iPipeLayer)
    {
        m_oPipeMgr.ResetCurPipeSlidePointIndex(iPipeIndex, iPipeLayer);
    }

    public bool ExistNextPoint(int iPipeIndex)
    {
        return m_oPipeMgr.ExistNextPoint(iPipeIndex);
    }

    // The shark and the glider follow the same guide points.
    public Vector3 GetNextPoint(int iPipeIndex, int iPipeLayer, bool bShark)
    {
        return m_oPipeMgr.GetNextPoint(iPipeIndex, iPipeLayer);
    }

    public GameObject CreateSplash()
    {
        return (GameObject)Instantiate(Resources.Load("Particle/Splash", typeof(GameObject)));
    }

    public GameObject CreateSharkSplatter()
    {
        return (GameObject)Instantiate(PrefabMgr.GetInstance().m_SmokeEffect);
    }

    // The forest is dark under its trees; a jump out over them lights it until the rider lands.
    public void LightForestScene()
    {
        if (g_euSceneType == EuSceneType.eu_scene_forest) {
            RenderSettings.ambientLight = Color.white;
        }
    }

    public void ChangeLightForestScene(int iPipeIndex)
    {
        if (g_euSceneType == EuSceneType.eu_scene_forest) {
            RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    // The rider is put back into the pipe it fell from, with the camera behind it and the revive
    // shield on; the obstacles that registered for it reset, and a new countdown starts the slide
    // again.
    public void Revive()
    {
        Player player = Player.GetInstance();
        player.m_iReviveTimes++;
        player.ResetRolerData(m_oPipeMgr);
        CameraFollow.GetInstance().ResetCameraData();
        player.m_oToolMgr.ReviveShieldIn3Seconds();
        if (m_dgReviveEvent != null) {
            m_dgReviveEvent();
        }
        Debug.Log("[game] revive");
        m_euGameState = EU_GAME_STATE.enum_game_state_countdown;
        GameControlUI.Instance.ShowGo();
    }

    public void AddEventDelegate(Common.ActionDelegate dg)
    {
        m_dgReviveEvent += dg;
    }

    // One source a sound; the laser and the rolling pillar loop until stopped.
    public void PlayAudio(EuAudioType euAudio)
    {
        AudioSource source;
        if (!m_dictAudio.TryGetValue(euAudio, out source)) {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = (AudioClip)Resources.Load(CommonData.GetAudioPath(euAudio), typeof(AudioClip));
            source.loop = euAudio == EuAudioType.eu_mask || euAudio == EuAudioType.eu_loop_pillar;
            m_dictAudio[euAudio] = source;
        }
        source.Play();
    }

    public void StopAudio(EuAudioType euAudio)
    {
        AudioSource source;
        if (m_dictAudio.TryGetValue(euAudio, out source)) {
            source.Stop();
        }
    }
}
