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

        public void SetFloat(string property, float value) { m_dictFloats[property] = value; }

        public float GetFloat(string property)
        {
            float v;
            return m_dictFloats.TryGetValue(property, out v) ? v : 0f;
        }
    }

    public class Renderer : Component
    {
        Material m_oMaterial;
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

    /// <summary>Kept as set; nothing evaluates it.</summary>
    public class AnimationCurve { }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public float length;
    }

    /// <summary>Keeps the clip last played and each clip's state; a clip no art supplies has length 0.</summary>
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> m_dictStates = new Dictionary<string, AnimationState>();
        public string m_strPlaying;

        public AnimationState this[string clip]
        {
            get
            {
                AnimationState s;
                if (!m_dictStates.TryGetValue(clip, out s)) m_dictStates[clip] = s = new AnimationState { name = clip };
                return s;
            }
        }

        public bool Play(string clip) { m_strPlaying = clip; this[clip].time = 0; return true; }
        public void CrossFade(string clip, float fadeLength) { Play(clip); }
        public bool IsPlaying(string clip) { return m_strPlaying == clip; }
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
