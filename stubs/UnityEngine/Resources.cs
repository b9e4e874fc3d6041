// Stand-in for the Unity engine's Resources and its asset types. Resources.Load(path) reads
// Resources/<path>.* beside the game assembly: .txt is a TextAsset, .prefab a GameObject in the
// plain prefab form, and an art file (.mat, .png) a blank placeholder of its type.
// Art that no file ships is a blank placeholder of the requested type, named after the path.
//
// Plain prefab form: one object a line, two spaces of indent a level, its name, then optionally
// ": Type, Type" for its components (engine, NGUI or game classes). A name or a type may be
// followed by values, "localPosition=0;0;40 layer=9" or "BoxCollider isTrigger=true"; an asset
// value is its Resources path, "MeshRenderer sharedMaterial=Carrier/Materials/iron".
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public static class Resources
    {
        static Dictionary<string, Object> g_dictCache = new Dictionary<string, Object>();

        static string g_strRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        // The Resources folder; a test may point it at another one (what was loaded is then dropped).
        public static string Root { get { return g_strRoot; } set { g_strRoot = value; g_dictCache.Clear(); } }

        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + (type == null ? "" : type.Name);
            Object asset;
            if (g_dictCache.TryGetValue(key, out asset)) return asset;
            string file = FindFile(path);
            if (file != null) asset = LoadFile(file, path);
            if (asset != null && type != null && !type.IsInstanceOfType(asset)) asset = null;
            if (asset == null && type != null) asset = Placeholder(type, path);
            if (asset != null) g_dictCache[key] = asset;
            return asset;
        }

        public static void UnloadUnusedAssets() { }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        static Object LoadFile(string file, string path)
        {
            string name = Path.GetFileName(path);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt":
                    return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".prefab":
                    return ParsePrefab(File.ReadAllLines(file), name);
                case ".mat":
                    return new Material { name = name };
                case ".png":
                    return new Texture2D { name = name };
            }
            return null;
        }

        static Object Placeholder(Type type, string path)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject)) return new GameObject(name, false);
            Object o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }

        static GameObject ParsePrefab(string[] lines, string name)
        {
            GameObject root = null;
            List<GameObject> stack = new List<GameObject>();
            foreach (string raw in lines)
            {
                if (raw.Trim().Length == 0) continue;
                int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                string[] parts = raw.Trim().Split(new[] { ':' }, 2);
                string[] head = parts[0].Trim().Split(' ');
                GameObject obj = new GameObject(head[0], false);
                SetValues(obj, head);
                if (depth == 0) root = obj;
                else obj.transform.SetParentRaw(stack[depth - 1].transform);
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(obj);
                if (parts.Length > 1)
                    foreach (string t in parts[1].Split(','))
                    {
                        string[] comp = t.Trim().Split(' ');
                        if (comp[0].Length > 0) SetValues(obj.AddComponentRaw(FindType(comp[0])), comp);
                    }
            }
            if (root != null) root.name = name;
            return root;
        }

        // Values after a name: "member=value" of the object (else of its transform) or component;
        // a vector is written "x;y;z", an asset as its path, an enum value by its name.
        static void SetValues(Object target, string[] tokens)
        {
            for (int i = 1; i < tokens.Length; i++)
            {
                if (tokens[i].Length == 0) continue;
                string[] kv = tokens[i].Split('=');
                object o = target;
                MemberInfo m = o.GetType().GetMember(kv[0]).FirstOrDefault();
                if (m == null && target is GameObject) { o = ((GameObject)target).transform; m = o.GetType().GetMember(kv[0]).FirstOrDefault(); }
                if (m == null) throw new Exception("prefab: unknown member " + kv[0]);
                Type t = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
                string[] n = kv[1].Split(';');
                object v = t == typeof(Vector3) ? new Vector3(Num(n[0]), Num(n[1]), Num(n[2])) : typeof(Object).IsAssignableFrom(t) ? Load(kv[1], t) : t.IsEnum ? Enum.Parse(t, kv[1]) : Convert.ChangeType(kv[1], t, CultureInfo.InvariantCulture);
                if (m is FieldInfo) ((FieldInfo)m).SetValue(o, v); else ((PropertyInfo)m).SetValue(o, v);
            }
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static Dictionary<string, Type> g_dictTypes;

        static Type FindType(string name)
        {
            if (g_dictTypes == null)
            {
                g_dictTypes = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch { continue; }
                    foreach (Type t in types)
                        if (typeof(Component).IsAssignableFrom(t) && !g_dictTypes.ContainsKey(t.Name)) g_dictTypes[t.Name] = t;
                }
            }
            Type type;
            if (!g_dictTypes.TryGetValue(name, out type)) throw new Exception("prefab: unknown component " + name);
            return type;
        }
    }
}
