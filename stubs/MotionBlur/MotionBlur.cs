// Stand-in for the camera's motion blur image effect: it draws nothing and keeps its amount and
// whether it is on.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
    public float blurAmount = 0.8f;
}
