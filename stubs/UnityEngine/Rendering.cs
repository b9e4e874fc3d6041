// Stand-in for the Unity engine's rendering and animation components: they give no output and
// just keep what is set on them (material values, the clip last played and its speed).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, float> m_dictFloats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Texture mainTexture;
        public Shader shader;

        public void SetFloat(string property, float value) { m_dictFloats[property] = value; }
        public float GetFloat(string property) { float v; m_dictFloats.TryGetValue(property, out v); return v; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_oMaterial;
        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return m_oMaterial; }
            set { m_oMaterial = value; }
        }

        // As in Unity, reading material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (m_oMaterial == null) m_oMaterial = new Material { name = name };
                else if (!m_bOwnMaterial) m_oMaterial = (Material)Instantiate(m_oMaterial);
                m_bOwnMaterial = true;
                return m_oMaterial;
            }
            set { m_oMaterial = value; m_bOwnMaterial = true; }
        }
        bool m_bOwnMaterial;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>A shader found by name; it draws nothing.</summary>
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>A model's mesh: art, so a placeholder has no vertices.</summary>
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    /// <summary>The scene's lighting, kept as set.</summary>
    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
    }

    /// <summary>Keys by time; evaluates straight between them, held flat outside.</summary>
    public class AnimationCurve
    {
        List<Vector2> m_listKeys = new List<Vector2>();

        public int AddKey(float time, float value)
        {
            int i = m_listKeys.FindIndex(k => k.x > time);
            if (i < 0) i = m_listKeys.Count;
            m_listKeys.Insert(i, new Vector2(time, value));
            return i;
        }

        public float Evaluate(float time)
        {
            if (m_listKeys.Count == 0) return 0f;
            int i = m_listKeys.FindIndex(k => k.x > time);
            if (i == 0) return m_listKeys[0].y;
            if (i < 0) return m_listKeys[m_listKeys.Count - 1].y;
            Vector2 a = m_listKeys[i - 1], b = m_listKeys[i];
            return Mathf.Lerp(a.y, b.y, (time - a.x) / (b.x - a.x));
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public float length;
    }

    /// <summary>
    /// Keeps the clip last played and each clip's state; a clip plays until its length has run at
    /// its speed, and one that no art supplies has length 0.
    /// </summary>
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> m_dictStates = new Dictionary<string, AnimationState>();
        public string m_strPlaying;
        float m_fPlayTime;

        public AnimationState this[string clip]
        {
            get
            {
                AnimationState s;
                if (!m_dictStates.TryGetValue(clip, out s)) m_dictStates[clip] = s = new AnimationState { name = clip };
                return s;
            }
        }

        public bool Play(string clip) { m_strPlaying = clip; this[clip].time = 0; m_fPlayTime = Time.time; return true; }
        public void CrossFade(string clip, float fadeLength) { Play(clip); }
        public bool IsPlaying(string clip) { return m_strPlaying == clip && (Time.time - m_fPlayTime) * Mathf.Abs(this[clip].speed) < this[clip].length; }
    }

    /// <summary>Plays nothing: keeps the clip, whether it loops and whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
    }
}
