// Stand-in for the Unity engine's cameras, skybox, gyroscope, device info, immediate-mode GUI and
// particle systems. They draw nothing and keep what is set on them; a camera projects world points
// to the screen from its transform and field of view. The gyroscope and device info are host
// settings.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public float[] layerCullDistances = new float[32];

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject obj in Engine.SceneObjects())
                {
                    Camera c = obj.activeInHierarchy && obj.tag == "MainCamera" ? obj.GetComponent<Camera>() : null;
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // Unity 3's name for Camera.main.
        public static Camera mainCamera { get { return main; } }

        /// <summary>Pixels from the bottom left, z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformDirection(position - transform.position);
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            float x = p.x / (p.z * tan * aspect), y = p.y / (p.z * tan);
            return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, p.z);
        }
    }

    public class Skybox : Behaviour { }

    public class Gyroscope
    {
        public bool enabled;
        /// <summary>The phone's attitude, set by the host.</summary>
        public Quaternion attitude = Quaternion.identity;
    }

    public static class SystemInfo
    {
        /// <summary>Host setting: whether the phone has a gyroscope.</summary>
        public static bool supportsGyroscope;
    }

    public enum ScaleMode { ScaleToFit }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
    }
}
