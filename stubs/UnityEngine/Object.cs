// Stand-in for the Unity engine's object model: Object with Unity's null semantics (a destroyed
// object equals null), Destroy at the end of the frame, and Instantiate copying a whole hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_strName;
        internal bool m_bDestroyed;

        public virtual string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { Destroy(o, 0f); }

        public static void Destroy(Object o, float t)
        {
            if (IsNull(o)) return;
            Engine.AddDestroy(o, t);
        }

        public static void DestroyImmediate(Object o)
        {
            if (IsNull(o)) return;
            Engine.DestroyNow(o);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components are searched, so in this stub T = GameObject finds nothing, whereas
            // Unity's FindObjectOfType<GameObject> returns an active GameObject.
            foreach (GameObject obj in Engine.SceneObjects())
            {
                if (!obj.activeInHierarchy) continue;
                T c = obj.GetComponent(typeof(T)) as T;
                if (c != null) return c;
            }
            return null;
        }

        // Every active object's component of that type (T = Transform gives every active object).
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // For the same reason, T = GameObject gives an empty array in this stub, whereas Unity
            // returns every active GameObject.
            List<T> list = new List<T>();
            foreach (GameObject obj in Engine.SceneObjects())
                if (obj.activeInHierarchy) list.AddRange(obj.GetComponents<T>());
            return list.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject)
                return CloneHierarchy((GameObject)original, null);
            if (original is Component)
                return ((GameObject)Instantiate(((Component)original).gameObject)).GetComponent(original.GetType());
            // An asset such as a material: a new object of the same type and values.
            Object copy = (Object)Activator.CreateInstance(original.GetType());
            CopyFields(original, copy, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = CloneHierarchy(src, t => { t.position = position; t.rotation = rotation; });
            if (original is Component) return copy.GetComponent(original.GetType());
            return copy;
        }

        // Copies the hierarchy, its components and their serialized field values; references inside
        // the copy point at the copies. Awake runs on the active copies once all is in place.
        static GameObject CloneHierarchy(GameObject src, Action<Transform> place)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneObject(src, null, map);
            root.name = src.name + "(Clone)";
            if (place != null) place(root.transform);
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component && !(kv.Key is Transform))
                    CopyFields(kv.Key, kv.Value, map);
            Engine.Register(root);
            root.Activate();
            return root;
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject obj = new GameObject(src.name, false);
            map[src] = obj;
            map[src.transform] = obj.transform;
            obj.layer = src.layer;
            obj.tag = src.tag;
            obj.m_bActiveSelf = src.m_bActiveSelf;
            if (parent != null) obj.transform.SetParentRaw(parent);
            obj.transform.CopyLocal(src.transform);
            foreach (Component c in src.m_listComponents)
            {
                if (c is Transform) continue;
                map[c] = obj.AddComponentRaw(c.GetType());
            }
            foreach (Transform child in src.transform)
                CloneObject(child.gameObject, obj.transform, map);
            return obj;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool bSerialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!bSerialized || f.IsNotSerialized || f.IsInitOnly) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) l.Add(Remap(e, map));
                return l;
            }
            // Any other value, including an instance of a plain serializable class, is assigned by
            // reference in this stub, so the copy shares it with the original, whereas Unity's
            // Instantiate builds a new instance of such a nested class.
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
