// Stand-in for the Unity engine's Resources and its asset types. Resources.Load(path) reads
// Resources/<path>.* beside the game assembly: .txt is a TextAsset, .prefab a GameObject in the
// plain prefab form, and an art file (.mat, .png, .wav, ...) a blank placeholder of its type.
// Art that no file ships is a blank placeholder of the requested type, named after the path.
//
// Plain prefab form: one object a line, two spaces of indent a level, its name, then optionally
// ": Type, Type" for its components (engine, NGUI or game classes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class AudioClip : Object
    {
        public float length;
    }

    public static class Resources
    {
        static Dictionary<string, Object> g_dictCache = new Dictionary<string, Object>();

        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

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
                case ".jpg":
                    return new Texture2D { name = name };
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return new AudioClip { name = name };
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
                GameObject obj = new GameObject(parts[0].Trim(), false);
                if (depth == 0) root = obj;
                else obj.transform.SetParentRaw(stack[depth - 1].transform);
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(obj);
                if (parts.Length > 1)
                    foreach (string t in parts[1].Split(','))
                        if (t.Trim().Length > 0) obj.AddComponentRaw(FindType(t.Trim()));
            }
            if (root != null) root.name = name;
            return root;
        }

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
