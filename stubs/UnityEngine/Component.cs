// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the component
// shortcuts, the enabled flag, Invoke timers and coroutines run by the frame loop.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject m_obj;
        internal bool m_bAwake;

        internal virtual void Attach(GameObject obj) { m_obj = obj; }

        // Awake, then OnEnable, once the component's object is active in the scene.
        internal void Wake()
        {
            if (m_bAwake || m_bDestroyed) return;
            m_bAwake = true;
            Engine.Call(this, "Awake");
            Behaviour b = this as Behaviour;
            if (b != null && b.enabled && !m_bDestroyed) Engine.Call(this, "OnEnable");
        }

        public GameObject gameObject { get { return m_obj; } }
        public Transform transform { get { return m_obj.transform; } }

        public override string name
        {
            get { return m_obj.name; }
            set { m_obj.name = value; }
        }

        public T GetComponent<T>() where T : class { return m_obj.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return m_obj.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return m_obj.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_obj.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string method) { m_obj.SendMessage(method); }
        public void SendMessage(string method, object value) { m_obj.SendMessage(method, value); }

        public Animation animation { get { return m_obj.animation; } }
        public Collider collider { get { return m_obj.collider; } }
        public Renderer renderer { get { return m_obj.renderer; } }
        public Rigidbody rigidbody { get { return m_obj.rigidbody; } }
        public Camera camera { get { return m_obj.camera; } }
        public ParticleSystem particleSystem { get { return m_obj.particleSystem; } }
    }

    public class Behaviour : Component
    {
        bool m_bEnabled = true;

        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value) return;
                m_bEnabled = value;
                if (m_bAwake && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator m_itRoutine;
        internal MonoBehaviour m_oOwner;
        internal float m_fWakeTime;
    }

    public class WaitForSeconds
    {
        internal float m_fSeconds;
        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_bStarted;

        /// <summary>
        /// When the timer fires and the behaviour has no method of that name, this stub skips it
        /// without a word, while Unity logs an error.
        /// </summary>
        public void Invoke(string method, float time) { Engine.AddInvoke(this, method, time, -1f); }

        public void InvokeRepeating(string method, float time, float rate) { Engine.AddInvoke(this, method, time, rate); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }
}
