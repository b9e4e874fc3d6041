// The host's part of the Unity player: it builds each scene's root objects, as the Unity scene
// would hold them, and hands the player's taps and keys to the stand-in engine.
using UnityEngine;

public static class Host
{
    public const float FRAME = 1f / 30f;

    public static void RegisterScenes()
    {
        // The start scene holds one object, with StartSceneGameMgr; the shift scene one with
        // ShiftSceneMgr.
        Engine.RegisterScene(CommonData.START_SCENE_NAME, () =>
            new GameObject("StartSceneGameMgr").AddComponent<StartSceneGameMgr>());
        Engine.RegisterScene(CommonData.SHIFT_SCENE_NAME, () =>
            new GameObject("ShiftSceneMgr").AddComponent<ShiftSceneMgr>());
        Engine.RegisterScene(CommonData.GAME_SCENE_NAME, BuildGameScene);
    }

    const float RUN_UP = 12f;

    // The game scene holds the prefab holders, GameMgr (which builds the level chosen in its
    // statics), the camera with its rider camera, and the rider with the tool props Player looks
    // up. Each object is put together inactive and woken in that order, as the scene loads them.
    public static void BuildGameScene()
    {
        GameObject[] objs = { PrefabHolders(), new GameObject("GameMgr"), Rider(), MainCamera() };
        objs[1].SetActive(false);
        objs[1].AddComponent<GameMgr>();
        objs[0].SetActive(true);
        objs[1].SetActive(true);
        // The rider stands on the start platform, a run-up behind the slide's start.
        PipeMgr pipeMgr = GameMgr.Instance.m_oPipeMgr;
        objs[2].transform.position = pipeMgr.GetRolerInitPos() - pipeMgr.GetRolerInitForward() * RUN_UP;
        objs[2].transform.forward = pipeMgr.GetRolerInitForward();
        objs[2].SetActive(true);
        objs[3].SetActive(true);
    }

    // The prefab holders as the scene sets them in the Inspector: PrefabMgr and PropPrefabMgr on
    // an inactive object, so they wake with their fields set. Each field loads its shipped prefab
    // ("m_RolerMan" from Roler/Man, "m_SmokeEffect" from Particle/Smoke, "m_propCoin" from
    // Prop/coin, "m_CarrierRaft" from Carrier/raft, the pipe pieces by CommonData.arrPipePartName);
    // other art is a placeholder.
    public static GameObject PrefabHolders()
    {
        GameObject obj = new GameObject("PrefabMgr");
        obj.SetActive(false);
        PrefabMgr prefabMgr = obj.AddComponent<PrefabMgr>();
        foreach (Component mgr in new Component[] { prefabMgr, obj.AddComponent<PropPrefabMgr>() })
            foreach (System.Reflection.FieldInfo f in mgr.GetType().GetFields())
            {
                string path = f.Name.Substring(2);
                if (path.StartsWith("Roler")) path = "Roler/" + path.Substring(5);
                else if (path.EndsWith("Effect")) path = "Particle/" + path.Substring(0, path.Length - 6);
                else if (path.StartsWith("prop")) path = "Prop/" + char.ToLower(path[4]) + path.Substring(5);
                else if (path.StartsWith("Carrier")) path = "Carrier/" + char.ToLower(path[7]) + path.Substring(8);
                if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Texture)) f.SetValue(mgr, Resources.Load(path, f.FieldType));
            }
        prefabMgr.m_arrPipePart = System.Array.ConvertAll(CommonData.arrPipePartName, p => Resources.Load<GameObject>(p));
        prefabMgr.m_TerminalWaterPool = Resources.Load<GameObject>("Pipe/EndPool");
        return obj;
    }

    static GameObject Rider()
    {
        GameObject obj = new GameObject("Player");
        obj.SetActive(false);
        obj.layer = 14;
        obj.AddComponent<Rigidbody>();
        obj.AddComponent<BoxCollider>();
        foreach (string name in new[] { "SpeedDown", "Magnet", "Reverse", "Shark", "BottomSplash", "Shield", "_hang_glider" })
            new GameObject(name).transform.parent = obj.transform;
        // The front-head collider that tools, QTE stones and doors answer to; its own kinematic
        // body keeps its touches from Player's trigger handlers.
        GameObject head = new GameObject("FrontHead");
        head.layer = (int)EuLayer.eu_player_front_head;
        head.AddComponent<Rigidbody>().isKinematic = true;
        head.AddComponent<BoxCollider>().isTrigger = true;
        head.transform.parent = obj.transform;
        head.transform.localPosition = new Vector3(0f, 0.5f, 0.5f);
        Player player = obj.AddComponent<Player>();
        player.m_oSharkRender = obj.transform.FindChild("Shark").gameObject.AddComponent<MeshRenderer>();
        return obj;
    }

    static GameObject MainCamera()
    {
        GameObject obj = new GameObject("Main Camera");
        obj.SetActive(false);
        obj.tag = "MainCamera";
        obj.AddComponent<Camera>();
        obj.AddComponent<MotionBlur>();
        GameObject look = new GameObject("LookRolerCamera");
        look.AddComponent<Camera>();
        look.transform.parent = obj.transform;
        GameObject line = new GameObject("SpeedLine");
        line.AddComponent<MeshRenderer>();
        line.AddComponent<speedLine>();
        line.transform.parent = obj.transform;
        obj.AddComponent<CameraFollow>().m_objSpeedLine = line;
        return obj;
    }

    // The run as the player sees it, once a second and at each change of the game state or lean.
    static EU_GAME_STATE g_euLastState;
    static EuRotateState g_euLastLean;
    static float g_fNextLog;
    static KeyCode g_keyHeld;
    static float g_fKeyUpTime;

    public static void GameFrame()
    {
        if (g_keyHeld != KeyCode.None && Time.realtimeSinceStartup >= g_fKeyUpTime) { Input.SetKey(g_keyHeld, false); g_keyHeld = KeyCode.None; }
        if (Input.acceleration.y != 0f && Time.realtimeSinceStartup >= g_fTiltEndTime) Input.acceleration = Vector3.zero;
        Player player = Player.GetInstance();
        if (GameMgr.Instance == null || player == null) return;
        EU_GAME_STATE state = GameMgr.Instance.m_euGameState;
        ControlSlide slide = player.m_oControlSlide;
        if (state == g_euLastState && slide.m_euRotateState == g_euLastLean && Time.realtimeSinceStartup < g_fNextLog) return;
        g_euLastState = state;
        g_euLastLean = slide.m_euRotateState;
        g_fNextLog = Time.realtimeSinceStartup + 1f;
        Vector3 pos = player.transform.position;
        // The camera's place along the rider's forward (behind is negative), the shield with the
        // rider's glow while it blinks, and the vehicle while the rider has it.
        float fCameraZ = player.transform.InverseTransformPoint(Camera.main.transform.position).z;
        string strShield = player.m_oToolMgr.m_objShield.activeSelf
            ? string.Format(" shield glow {0:F2}", player.GetComponentInChildren<RolerAnimation>().m_oRenderRoler.material.GetFloat("_SelfIllumination")) : "";
        // In VR, how far the camera looks off the rider's forward.
        if (ShiftSceneMgr.g_bVRMode) strShield += string.Format(" looking {0:F0} deg off", Vector3.Angle(Camera.main.transform.forward, player.transform.forward));
        System.Console.WriteLine(string.Format("[host] {0:F2}s {1} at ({2:F1}, {3:F1}, {4:F1}) speed {5:F1} pipe {6} lean {7} coins {8} camera {9:F1}{10}{11}",
            Time.realtimeSinceStartup, state.ToString().Substring(16), pos.x, pos.y, pos.z, slide.m_fSpeed, slide.iCurPosPipeIndex,
            slide.m_euRotateState.ToString().Substring(8), player.CoinCount, fCameraZ, strShield, player.ExistCarrier ? " on vehicle" : ""));
    }

    // The phone tilted sideways (Input.acceleration.y, to the left above 0) for some seconds.
    static float g_fTiltEndTime;

    public static void Tilt(float fSideways, float fSeconds)
    {
        Input.acceleration = new Vector3(0f, fSideways, 0f);
        g_fTiltEndTime = Time.realtimeSinceStartup + fSeconds;
    }

    // A key held down for some seconds while the frames go on.
    public static void HoldKey(KeyCode key, float fSeconds)
    {
        Input.SetKey(key, true);
        g_keyHeld = key;
        g_fKeyUpTime = Time.realtimeSinceStartup + fSeconds;
    }

    // A tap, as NGUI's camera delivers it to the button under the finger (of screens one over
    // another, the last opened); a finger held on the button lets it go after that many seconds.
    static GameObject g_objHeld;
    static float g_fReleaseTime;

    public static bool Tap(string name, float fHeld = 0f)
    {
        Transform trs = System.Array.FindLast(Object.FindObjectsOfType<Transform>(), t => t.name == name);
        if (trs == null) return false;
        GameObject obj = trs.gameObject;
        obj.SendMessage("OnPress", true);
        g_objHeld = obj;
        g_fReleaseTime = Time.realtimeSinceStartup + fHeld;
        if (fHeld <= 0f) ReleaseButton();
        return true;
    }

    public static void ReleaseButton()
    {
        if (g_objHeld == null || Time.realtimeSinceStartup < g_fReleaseTime) return;
        GameObject obj = g_objHeld;
        g_objHeld = null;
        obj.SendMessage("OnPress", false);
        obj.SendMessage("OnClick");
    }

    // A key held for one frame.
    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step(FRAME);
        Input.SetKey(key, false);
    }
}
