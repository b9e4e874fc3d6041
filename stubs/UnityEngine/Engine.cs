// The host's interface to the stand-in engine (not Unity API): the frame loop that plays the
// Unity player. Step runs one frame: fixed steps with physics, Start and Update, Invoke timers,
// coroutines, LateUpdate, OnGUI, then the pending destroys and a pending level load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class InvokeEntry
        {
            public MonoBehaviour m_oTarget;
            public string m_strMethod;
            public float m_fTime;
            public float m_fRate;
        }

        static List<GameObject> g_listObjects = new List<GameObject>();
        static List<InvokeEntry> g_listInvokes = new List<InvokeEntry>();
        static List<Coroutine> g_listCoroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> g_listDestroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, Action> g_dictScenes = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> g_dictMethods = new Dictionary<string, MethodInfo>();
        static string g_strPendingLevel;
        static bool g_bInFrame;
        static float g_fFixedRemain;

        /// <summary>Set once the game has called Application.Quit.</summary>
        public static bool Quitted { get; internal set; }

        /// <summary>Registers the loader that builds a scene's root objects for LoadLevel.</summary>
        public static void RegisterScene(string name, Action loader) { g_dictScenes[name] = loader; }

        /// <summary>Forgets every object, timer, key, setting and saved value: a new player.</summary>
        public static void Reset()
        {
            Quitted = false;
            foreach (GameObject obj in g_listObjects.ToArray()) obj.m_bDestroyed = true;
            g_listObjects.Clear();
            g_listInvokes.Clear();
            g_listCoroutines.Clear();
            g_listDestroys.Clear();
            g_dictScenes.Clear();
            g_strPendingLevel = null;
            g_fFixedRemain = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            Application.loadedLevelName = null;
        }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            g_bInFrame = true;
            Time.Advance(dt);

            g_fFixedRemain += Time.deltaTime;
            // This stub runs every fixed step that is owed, with no cap. Unity limits a frame's
            // time by Time.maximumDeltaTime.
            while (g_fFixedRemain >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                g_fFixedRemain -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }

            StartPending();
            Broadcast("Update");
            // Unity runs its delayed calls (Invoke, then coroutines) after Update.
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            // This stub calls OnGUI once per frame. Unity calls it once for each GUI event, at
            // least for layout and for repaint.
            Broadcast("OnGUI");
            Input.EndFrame();
            g_bInFrame = false;
            RunDestroys();
            if (g_strPendingLevel != null)
            {
                string level = g_strPendingLevel;
                g_strPendingLevel = null;
                LoadLevelNow(level);
            }
        }

        internal static void LoadLevel(string name)
        {
            if (g_bInFrame) g_strPendingLevel = name;
            else LoadLevelNow(name);
        }

        static void LoadLevelNow(string name)
        {
            foreach (GameObject obj in g_listObjects.ToArray())
                if (obj.transform.parent == null && !obj.m_bDestroyed) DestroyNow(obj);
            Application.loadedLevelName = name;
            Debug.Log("[engine] LoadLevel " + name);
            Action loader;
            if (g_dictScenes.TryGetValue(name, out loader)) loader();
        }

        internal static void Register(GameObject obj)
        {
            if (obj.m_bInScene) return;
            obj.m_bInScene = true;
            g_listObjects.Add(obj);
            foreach (Transform child in obj.transform) Register(child.gameObject);
        }

        /// <summary>The first active object of that name anywhere in the scene, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject obj in SceneObjects())
                if (obj.name == name && obj.activeInHierarchy) return obj;
            return null;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject obj in g_listObjects.ToArray())
                if (!obj.m_bDestroyed) yield return obj;
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject obj in g_listObjects.ToArray())
            {
                if (obj.m_bDestroyed || !obj.activeInHierarchy) continue;
                foreach (Component c in obj.m_listComponents.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && !b.m_bDestroyed && b.enabled && b.m_bAwake && obj.activeInHierarchy) yield return b;
                }
            }
        }

        static void StartPending()
        {
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b.m_bStarted) continue;
                b.m_bStarted = true;
                Call(b, "Start");
            }
        }

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
                if (b.m_bStarted) Call(b, method);
        }

        static MethodInfo FindMethod(Type t, string method, int args)
        {
            string key = t.FullName + ":" + method + ":" + args;
            MethodInfo m;
            if (g_dictMethods.TryGetValue(key, out m)) return m;
            for (Type tt = t; tt != null && m == null; tt = tt.BaseType)
                foreach (MethodInfo mi in tt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == method && mi.GetParameters().Length == args) { m = mi; break; }
            g_dictMethods[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name, as Unity does; a missing method is no error.</summary>
        internal static object Call(Component c, string method, params object[] args)
        {
            object[] a = args.Length == 1 && args[0] == null ? new object[0] : args;
            MethodInfo m = FindMethod(c.GetType(), method, a.Length);
            if (m == null && a.Length == 1) { m = FindMethod(c.GetType(), method, 0); a = new object[0]; }
            if (m == null) return null;
            try { return m.Invoke(c, a); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            g_listInvokes.Add(new InvokeEntry { m_oTarget = b, m_strMethod = method, m_fTime = Time.time + time, m_fRate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour b)
        {
            g_listInvokes.RemoveAll(e => e.m_oTarget == (object)b);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in g_listInvokes.ToArray())
            {
                if (!g_listInvokes.Contains(e)) continue;
                if (e.m_oTarget.m_bDestroyed) { g_listInvokes.Remove(e); continue; }
                if (e.m_fTime > Time.time + 1e-5f) continue;
                if (e.m_fRate >= 0) e.m_fTime += Math.Max(e.m_fRate, 1e-3f);
                else g_listInvokes.Remove(e);
                Call(e.m_oTarget, e.m_strMethod);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_oOwner = b, m_itRoutine = routine };
            g_listCoroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            g_listCoroutines.RemoveAll(co => co.m_oOwner == (object)b);
        }

        // Runs the coroutine to its next yield (null or WaitForSeconds) and notes when it wakes.
        static void Advance(Coroutine co)
        {
            if (co.m_itRoutine.MoveNext())
            {
                WaitForSeconds w = co.m_itRoutine.Current as WaitForSeconds;
                // In this stub, any yield other than WaitForSeconds resumes on the next frame, a
                // nested coroutine included. Unity waits for a nested coroutine to finish.
                co.m_fWakeTime = w != null ? Time.time + w.m_fSeconds : 0f;
                return;
            }
            g_listCoroutines.Remove(co);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in g_listCoroutines.ToArray())
            {
                if (!g_listCoroutines.Contains(co)) continue;
                if (co.m_oOwner.m_bDestroyed || !co.m_oOwner.gameObject.activeInHierarchy) { g_listCoroutines.Remove(co); continue; }
                if (co.m_fWakeTime > Time.time + 1e-5f) continue;
                Advance(co);
            }
        }

        internal static void AddDestroy(Object o, float t)
        {
            g_listDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> kv in g_listDestroys.ToArray())
            {
                if (kv.Value > Time.time + 1e-5f) continue;
                g_listDestroys.Remove(kv);
                if (!kv.Key.m_bDestroyed) DestroyNow(kv.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            GameObject obj = o as GameObject;
            if (obj != null)
            {
                foreach (Transform child in obj.transform) DestroyNow(child.gameObject);
                foreach (Component c in obj.m_listComponents.ToArray()) DestroyComponent(c);
                obj.transform.SetParentRaw(null);
                obj.m_bDestroyed = true;
                g_listObjects.Remove(obj);
                return;
            }
            Component comp = o as Component;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp != null) { DestroyComponent(comp); comp.gameObject.m_listComponents.Remove(comp); return; }
            o.m_bDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_bDestroyed) return;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.m_bAwake) Call(b, "OnDestroy");
                CancelInvoke(b);
                StopCoroutines(b);
            }
            c.m_bDestroyed = true;
        }
    }
}
