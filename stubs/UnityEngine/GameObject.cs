// Stand-in for the Unity engine's GameObject: components, layer, tag, active state and the
// lookups the game code calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Cube }
    public enum SendMessageOptions { DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> m_listComponents = new List<Component>();
        internal bool m_bActiveSelf = true;
        internal bool m_bInScene;
        Transform m_trs;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        // A scene object is registered for the frame loop; a prefab's template is not.
        internal GameObject(string name, bool bInScene)
        {
            this.name = name;
            m_trs = new Transform();
            m_trs.Attach(this);
            m_listComponents.Add(m_trs);
            if (bInScene) Engine.Register(this);
        }

        public Transform transform { get { return m_trs; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_bActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_bActiveSelf && (m_trs.parent == null || m_trs.parent.gameObject.activeInHierarchy); }
        }

        // Unity 3's form: reads and sets this object's own active flag.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value) return;
            bool bWas = activeInHierarchy;
            m_bActiveSelf = value;
            if (!bWas && activeInHierarchy) Activate(true);
            else if (bWas && !activeInHierarchy) Deactivate();
        }

        public void SetActiveRecursively(bool value)
        {
            foreach (Transform child in transform)
                child.gameObject.SetActiveRecursively(value);
            SetActive(value);
        }

        // Awake and OnEnable for every component of the hierarchy that has just become active; one
        // awake already gets OnEnable again when its object was inactive before (bBecameActive).
        internal void Activate() { Activate(false); }

        internal void Activate(bool bBecameActive)
        {
            if (!m_bInScene || !activeInHierarchy) return;
            foreach (Component c in m_listComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (bBecameActive && c.m_bAwake && b != null && b.enabled && !c.m_bDestroyed) Engine.Call(b, "OnEnable");
                else c.Wake();
            }
            foreach (Transform child in transform) child.gameObject.Activate(bBecameActive);
        }

        internal void Deactivate()
        {
            foreach (Component c in m_listComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.m_bAwake && b.enabled) Engine.Call(b, "OnDisable");
            }
            foreach (Transform child in transform)
                if (child.gameObject.m_bActiveSelf) child.gameObject.Deactivate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // A unit cube with its renderer and box collider.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject obj = new GameObject(type.ToString());
            // Unity's primitive also carries a MeshFilter holding the cube mesh, but this stub
            // adds only the renderer and the box collider, so the new object has no mesh filter.
            obj.AddComponent<MeshRenderer>();
            obj.AddComponent<BoxCollider>();
            return obj;
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentRaw(type);
            if (m_bInScene && activeInHierarchy) c.Wake();
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            // As Unity's serializer does, a serialized curve field starts empty, never null.
            foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                if (f.FieldType == typeof(AnimationCurve) && f.GetValue(c) == null) f.SetValue(c, new AnimationCurve());
            c.Attach(this);
            m_listComponents.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_listComponents)
                if (type.IsInstanceOfType(c) && !c.m_bDestroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy) return null;
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in transform)
            {
                c = child.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive) where T : class
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_listComponents)
                if (c is T && !c.m_bDestroyed) list.Add(c as T);
            foreach (Transform child in transform)
                child.gameObject.Collect(list, includeInactive);
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in m_listComponents)
                if (c is T && !c.m_bDestroyed) list.Add(c as T);
            return list.ToArray();
        }

        public void SendMessage(string method) { SendMessage(method, null); }
        // The stand-in never reports a missing receiver, so either option sends alike.
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null); }

        public void SendMessage(string method, object value)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in m_listComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.m_bDestroyed) Engine.Call(b, method, value);
            }
        }

        // A path "a/b/c" looks up a root object, then its children.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject obj in Engine.SceneObjects())
            {
                if (obj.name != parts[0] || !obj.activeInHierarchy) continue;
                if (parts.Length == 1) return obj;
                Transform t = obj.transform.Find(name.Trim('/').Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }
}
