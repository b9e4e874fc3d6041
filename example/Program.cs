// Plays the Unity player: loads a scene, steps frames of 1/30 s, hands the taps and keys given on
// the command line to the stand-in engine at their times, and prints the log.
//
//   start [ui=first|select|loading|shop|entry] [seconds=S] [tap=T:Name[:held seconds] ...]
//         [key=T:Escape ...] [tilt=T:sideways:held seconds ...] [tutorial=done] [prefs=FILE] [gyro=on]
//   game [level=N] [scene=forest|glacier|desert|city] [seconds=S] [key=T:A[:held seconds] ...]
//        [tap=T:BtnPause|BtnResume|BtnQuit|TapScreen|BtnShield ...] [tutorial=done]
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "start";
        float fSeconds = 6f;
        var events = new List<KeyValuePair<float, string>>();
        string strScene = null;
        string strPrefs = null;
        foreach (string arg in args)
        {
            string[] kv = arg.Split(new[] { '=' }, 2);
            if (kv.Length < 2) continue;
            switch (kv[0])
            {
                case "ui": StartSceneGameMgr.g_euShowUIType = UIType(kv[1]); break;
                case "seconds": fSeconds = Num(kv[1]); break;
                // The level as the level list numbers it; with a scene beside it, the number counts
                // within that scene.
                case "scene": strScene = kv[1]; break;
                case "level": SelectLevelUI.SelectLevel(int.Parse(kv[1])); break;
                // A player who has been through the tutorial (the pause dialog's Quit is off before).
                case "tutorial": if (kv[1] == "done") PlayerPrefs.SetInt("TutorialStep", (int)EuTutorialTask.eu_finish); break;
                // The phone's saved values, kept from one launch to the next in this file.
                case "prefs": strPrefs = kv[1]; PlayerPrefs.LoadFile(strPrefs); break;
                // A phone with a gyroscope, held upright in the headset.
                case "gyro": SystemInfo.supportsGyroscope = kv[1] == "on"; Input.gyro.attitude = Quaternion.Euler(90f, 0f, 0f); break;
                case "tap":
                case "key":
                case "tilt":
                    string[] tv = kv[1].Split(new[] { ':' }, 2);
                    events.Add(new KeyValuePair<float, string>(Num(tv[0]), kv[0] + ":" + tv[1]));
                    break;
            }
        }
        events.Sort((a, b) => a.Key.CompareTo(b.Key));
        if (strScene != null)
        {
            var euScene = (EuSceneType)Enum.Parse(typeof(EuSceneType), "eu_scene_" + (strScene == "glacier" ? "glacier_jokul" : strScene));
            int iIndex = SelectUI.m_iSelectLevelIndex;
            for (int id = 1; GameMgr.g_euSceneType != euScene || SelectUI.m_iSelectLevelIndex != iIndex; id++) SelectLevelUI.SelectLevel(id);
        }

        Host.RegisterScenes();
        if (scene != "start" && scene != "game") { Console.WriteLine("unknown scene " + scene); return 2; }
        // In the game the keyboard steers, as in the editor.
        if (scene == "game") Application.platform = RuntimePlatform.WindowsEditor;
        Application.LoadLevel(scene == "game" ? CommonData.GAME_SCENE_NAME : CommonData.START_SCENE_NAME);

        string strScreens = "";
        float fNextBar = 0f;
        int iEvent = 0;
        while (Time.realtimeSinceStartup < fSeconds && !Engine.Quitted)
        {
            while (iEvent < events.Count && events[iEvent].Key <= Time.realtimeSinceStartup)
            {
                string[] ev = events[iEvent++].Value.Split(':');
                Console.WriteLine(string.Format("[host] {0:F2}s {1} {2}", Time.realtimeSinceStartup, ev[0], ev[1]));
                if (ev[0] == "tap") { if (!Host.Tap(ev[1], ev.Length > 2 ? Num(ev[2]) : 0f)) Console.WriteLine("[host] no " + ev[1] + " to tap"); }
                else if (ev[0] == "tilt") Host.Tilt(Num(ev[1]), Num(ev[2]));
                else if (ev.Length > 2) Host.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), ev[1]), Num(ev[2]));
                else Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), ev[1]));
            }
            Engine.Step(Host.FRAME);

            string strNow = Screens();
            if (strNow != strScreens)
            {
                Console.WriteLine(string.Format("[host] {0:F2}s screens: {1}", Time.realtimeSinceStartup, strNow));
                strScreens = strNow;
                // Each screen that came up, with its texts.
                var shown = new HashSet<Transform>();
                GameObject root = GameObject.Find(CommonData.UI_ROOT_NAME);
                if (root != null)
                    foreach (Transform trs in root.transform)
                    {
                        if (!trs.gameObject.activeInHierarchy) continue;
                        shown.Add(trs);
                        if (!g_setShown.Contains(trs) && trs.GetComponentsInChildren<UIWidget>().Length > 0)
                            Console.WriteLine("[host] " + trs.name + ": " + Texts(trs.gameObject));
                    }
                g_setShown = shown;
            }
            Host.GameFrame();
            Host.ReleaseButton();
            if (LoadingUI.Instance != null && Time.realtimeSinceStartup >= fNextBar)
            {
                Console.WriteLine(string.Format("[host] {0:F2}s loading bar {1:P0}", Time.realtimeSinceStartup, LoadingUI.Instance.m_fPercent));
                fNextBar = Time.realtimeSinceStartup + 0.5f;
            }
        }
        if (strPrefs != null) PlayerPrefs.SaveFile(strPrefs);
        return 0;
    }

    static HashSet<Transform> g_setShown = new HashSet<Transform>();

    // A dialog's labels and sprites, as the player reads them.
    static string Texts(GameObject obj)
    {
        var texts = new List<string>();
        foreach (UIWidget w in obj.GetComponentsInChildren<UIWidget>())
            texts.Add(w.name + "=" + (w is UILabel ? ((UILabel)w).text : ((UISprite)w).spriteName));
        return string.Join(" ", texts);
    }

    // The UI root's screens, with the buttons each shows.
    static string Screens()
    {
        GameObject root = GameObject.Find(CommonData.UI_ROOT_NAME);
        if (root == null) return "";
        var names = new List<string>();
        foreach (Transform trs in root.transform)
        {
            if (!trs.gameObject.activeInHierarchy) continue;
            var buttons = new List<string>();
            foreach (BaseButton btn in trs.GetComponentsInChildren<BaseButton>()) buttons.Add(btn.name);
            names.Add(trs.name + (buttons.Count > 0 ? " [" + string.Join(" ", buttons) + "]" : ""));
        }
        return string.Join(", ", names);
    }

    static EuUIType UIType(string name)
    {
        switch (name)
        {
            case "select": return EuUIType.enum_select_level;
            case "loading": return EuUIType.enum_loading_ui;
            case "shop": return EuUIType.enum_shop_not_currency;
            case "entry": return EuUIType.enum_entry_level;
            default: return EuUIType.enum_first_ui;
        }
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
