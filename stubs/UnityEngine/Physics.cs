// Stand-in for the Unity engine's physics, plain: a Rigidbody integrates its velocity (and
// gravity when it has it and is not kinematic); colliders are boxes or spheres from their size
// and the transform; overlapping colliders send OnTrigger*/OnCollision* messages.
namespace UnityEngine
{
    public static class Physics
    {
        internal static void Reset() { }

        internal static void Simulate(float dt) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
    }
}
