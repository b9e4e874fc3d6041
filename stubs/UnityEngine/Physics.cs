// Stand-in for the Unity engine's physics, plain: a Rigidbody integrates its velocity (and
// gravity when it has it and is not kinematic) and applies AddForce in its ForceModes at the next
// fixed step; colliders are boxes or spheres from their size and the transform (a MeshCollider is
// the open water-slide pipe it stands for: a box hollow and open at its top and at both ends of
// its z axis, so its floor and side walls are hit by a ray from inside or through the top); a
// raycast hits the nearest collider in the layer mask; overlapping colliders send
// OnTrigger*/OnCollision* to both objects' scripts (and to the rigidbody's object above a child
// collider). No penetration solving: a body touching a solid collider only loses the part of its
// velocity that goes into that surface (into each pipe wall its box reaches past).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        // The pairs that touched at the last step, and whether each touch is a trigger.
        static Dictionary<KeyValuePair<Collider, Collider>, bool> g_dictContacts = new Dictionary<KeyValuePair<Collider, Collider>, bool>();

        internal static void Reset() { g_dictContacts.Clear(); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t; Vector3 n;
                if (c.Raycast(origin, dir, out t, out n) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject obj in Engine.SceneObjects())
            {
                if (!obj.activeInHierarchy) continue;
                foreach (Component c in obj.m_listComponents)
                    if (c is Collider && ((Collider)c).enabled && !c.m_bDestroyed) list.Add((Collider)c);
            }
            return list;
        }

        internal static void Simulate(float dt)
        {
            List<Collider> colliders = Colliders();
            // The touches of this step: at least one side has a rigidbody.
            Dictionary<KeyValuePair<Collider, Collider>, bool> touches = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
            foreach (Collider a in colliders)
            {
                Rigidbody ra = a.AttachedRigidbody();
                if (ra == null) continue;
                foreach (Collider b in colliders)
                {
                    Rigidbody rb = b.AttachedRigidbody();
                    if (a == b || ra == rb || (rb != null && b.GetHashCode() < a.GetHashCode())) continue;
                    if (!a.Overlaps(b)) continue;
                    bool bTrigger = a.isTrigger || b.isTrigger;
                    // A collision needs a body that physics moves; a trigger works with a kinematic one too.
                    if (!bTrigger && ra.isKinematic && (rb == null || rb.isKinematic)) continue;
                    touches[new KeyValuePair<Collider, Collider>(a, b)] = bTrigger;
                }
            }

            foreach (GameObject obj in Engine.SceneObjects())
            {
                Rigidbody body = obj.activeInHierarchy ? obj.GetComponent<Rigidbody>() : null;
                if (body != null) body.Step(dt, touches, colliders);
            }

            foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> kv in touches)
                Send(kv.Key, kv.Value, g_dictContacts.ContainsKey(kv.Key) ? "Stay" : "Enter");
            // A pair that stopped touching while both are still there; a destroyed or disabled one sends nothing.
            foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> kv in g_dictContacts)
            {
                Collider a = kv.Key.Key, b = kv.Key.Value;
                if (touches.ContainsKey(kv.Key) || !a || !b || !a.enabled || !b.enabled) continue;
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Send(kv.Key, kv.Value, "Exit");
            }
            g_dictContacts = touches;
        }

        static void Send(KeyValuePair<Collider, Collider> pair, bool bTrigger, string phase)
        {
            Deliver(pair.Key, pair.Value, bTrigger, phase);
            Deliver(pair.Value, pair.Key, bTrigger, phase);
        }

        // To the scripts of the collider's object and of its rigidbody's object above it.
        static void Deliver(Collider self, Collider other, bool bTrigger, string phase)
        {
            if (!self || !other) return;
            object arg = bTrigger ? (object)other : new Collision { collider = other };
            string method = (bTrigger ? "OnTrigger" : "OnCollision") + phase;
            self.gameObject.SendMessage(method, arg);
            Rigidbody body = self.AttachedRigidbody();
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(method, arg);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        // The half size in the collider's own frame, before the transform's scale.
        internal virtual Vector3 HalfSize() { return Vector3.one * 0.5f; }
        internal virtual bool Hollow() { return false; }

        internal Rigidbody AttachedRigidbody()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody r = t.GetComponent<Rigidbody>();
                if (r != null) return r;
            }
            return null;
        }

        internal Vector3 WorldCenter() { return transform.TransformPoint(center); }

        // The box's half extents along its own axes, in world units.
        internal Vector3 WorldHalf()
        {
            Vector3 s = transform.lossyScale, h = HalfSize();
            return new Vector3(Math.Abs(s.x * h.x), Math.Abs(s.y * h.y), Math.Abs(s.z * h.z));
        }

        internal Vector3 Axis(int i) { return transform.rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward); }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Vector3 c = WorldCenter(), h = WorldHalf(), e = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = Axis(i);
                e += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)) * h[i];
            }
            for (int i = 0; i < 3; i++) position[i] = Mathf.Clamp(position[i], c[i] - e[i], c[i] + e[i]);
            return position;
        }

        // Where along the ray (unit direction) it meets this box, and the surface normal there.
        internal virtual bool Raycast(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.zero;
            Vector3 c = WorldCenter(), h = WorldHalf();
            float tNear = float.MinValue, tFar = float.MaxValue;
            int iNear = 0, iFar = 0; float sNear = 1, sFar = 1;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = Axis(i);
                float o = Vector3.Dot(origin - c, a), d = Vector3.Dot(dir, a);
                if (Math.Abs(d) < 1e-8f) { if (Math.Abs(o) > h[i]) return false; continue; }
                float t1 = (-h[i] - o) / d, t2 = (h[i] - o) / d;
                float s1 = -1, s2 = 1;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s1 = 1; s2 = -1; }
                if (t1 > tNear) { tNear = t1; iNear = i; sNear = s1; }
                if (t2 < tFar) { tFar = t2; iFar = i; sFar = s2; }
            }
            if (tNear > tFar || tFar < 0) return false;
            if (tNear >= 0 && !Open(iNear, sNear)) { t = tNear; normal = Axis(iNear) * sNear; return true; }
            // From inside, or in through an open side: a solid box is not hit, a pipe is hit on
            // the inner wall where the ray leaves it.
            if (!Hollow() || Open(iFar, sFar)) return false;
            t = tFar; normal = -Axis(iFar) * sFar;
            return true;
        }

        // A pipe's open sides: both ends of its z axis and its top.
        bool Open(int i, float s) { return Hollow() && (i == 2 || i == 1 && s > 0); }

        // Which wall of a pipe the point is past, along axis 0 (the sides) or 1 (the floor; no
        // roof): -1, 1, or 0.
        int Past(Vector3 p, int i, float margin)
        {
            float o = Vector3.Dot(p - WorldCenter(), Axis(i)), h = WorldHalf()[i] - margin;
            return o < -h ? -1 : o > h && i == 0 ? 1 : 0;
        }

        // Whether a pipe holds the point: between its ends, within its side walls, above its floor.
        bool Holds(Vector3 p) { return Hollow() && Math.Abs(Vector3.Dot(p - WorldCenter(), Axis(2))) <= WorldHalf().z && Past(p, 0, 0) == 0 && Past(p, 1, 0) == 0; }

        // The faces that push back on a body's box: the nearest face of a solid, outward; each
        // wall of a pipe that the box reaches past: the floor up, a side wall inward, unless the
        // body's centre is past it between the ends and in another pipe (a fork's other branch).
        // A centre past the wall and in no pipe is a rider on the outer wall of a bend: the
        // pieces' straight walls leave a gap at the joint, which the curved mesh has not.
        internal virtual List<Vector3> NormalsToward(Collider body, List<Collider> colliders)
        {
            List<Vector3> list = new List<Vector3>();
            Vector3 p = body.WorldCenter();
            if (Hollow())
            {
                int iSide = Math.Abs(Vector3.Dot(p - WorldCenter(), Axis(2))) <= WorldHalf().z ? Past(p, 0, 0) : 0;
                if (!colliders.Exists(c => c != this && c.Holds(p))) iSide = 0;
                foreach (Vector3 q in body.Corners())
                    for (int i = 0; i < 2; i++)
                    {
                        int iPast = Past(q, i, 0);
                        Vector3 n = Axis(i) * (i == 0 && iPast == iSide ? iPast : -iPast);
                        if (n != Vector3.zero && !list.Contains(n)) list.Add(n);
                    }
                return list;
            }
            Vector3 c = WorldCenter(), h = WorldHalf();
            int best = 0; float bestGap = float.MaxValue, sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(p - c, Axis(i)), gap = h[i] - Math.Abs(o);
                if (gap < bestGap) { bestGap = gap; best = i; sign = o < 0 ? -1 : 1; }
            }
            list.Add(Axis(best) * sign);
            return list;
        }

        internal bool Overlaps(Collider other)
        {
            if (this is SphereCollider || other is SphereCollider)
            {
                SphereCollider s = this as SphereCollider ?? (SphereCollider)other;
                Collider o = s == this ? other : this;
                return o.TouchesSphere(s.WorldCenter(), s.WorldRadius());
            }
            return BoxesOverlap(this, other) && (!Hollow() || !Inside(other, this)) && (!other.Hollow() || !Inside(this, other));
        }

        internal virtual bool TouchesSphere(Vector3 p, float r)
        {
            if (this is SphereCollider) return (p - WorldCenter()).magnitude <= r + ((SphereCollider)this).WorldRadius();
            Vector3 c = WorldCenter(), h = WorldHalf(), q = c;
            bool bInside = true;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(p - c, Axis(i));
                if (i < 2 && Past(p, i, r) != 0) bInside = false;
                q += Axis(i) * Mathf.Clamp(o, -h[i], h[i]);
            }
            return (p - q).magnitude <= r && !(Hollow() && bInside);
        }

        // Whether the box a lies wholly within the tube b's walls.
        static bool Inside(Collider a, Collider b)
        {
            foreach (Vector3 p in a.Corners())
                if (b.Past(p, 0, 0) != 0 || b.Past(p, 1, 0) != 0) return false;
            return true;
        }

        List<Vector3> Corners()
        {
            Vector3 c = WorldCenter(), h = WorldHalf();
            List<Vector3> list = new List<Vector3>();
            for (int k = 0; k < 8; k++)
                list.Add(c + Axis(0) * ((k & 1) == 0 ? -h.x : h.x) + Axis(1) * ((k & 2) == 0 ? -h.y : h.y) + Axis(2) * ((k & 4) == 0 ? -h.z : h.z));
            return list;
        }

        // Separating axes of two oriented boxes: their 3 + 3 face axes and the 9 cross products.
        static bool BoxesOverlap(Collider a, Collider b)
        {
            Vector3 d = b.WorldCenter() - a.WorldCenter(), ha = a.WorldHalf(), hb = b.WorldHalf();
            List<Vector3> axes = new List<Vector3>();
            for (int i = 0; i < 3; i++) { axes.Add(a.Axis(i)); axes.Add(b.Axis(i)); }
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++) axes.Add(Vector3.Cross(a.Axis(i), b.Axis(j)));
            foreach (Vector3 l in axes)
            {
                if (l.sqrMagnitude < 1e-8f) continue;
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += ha[i] * Math.Abs(Vector3.Dot(a.Axis(i), l));
                    rb += hb[i] * Math.Abs(Vector3.Dot(b.Axis(i), l));
                }
                if (Math.Abs(Vector3.Dot(d, l)) > ra + rb) return false;
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize() { return size * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 HalfSize() { return Vector3.one * radius; }

        internal float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.zero;
            Vector3 m = origin - WorldCenter();
            float r = WorldRadius(), b = Vector3.Dot(m, dir), c = Vector3.Dot(m, m) - r * r;
            if (c <= 0 || b > 0) return false;
            float disc = b * b - c;
            if (disc < 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            normal = (origin + dir * t - WorldCenter()).normalized;
            return true;
        }

        internal override List<Vector3> NormalsToward(Collider body, List<Collider> colliders) { return new List<Vector3> { (body.WorldCenter() - WorldCenter()).normalized }; }
    }

    /// <summary>The pipe mesh it stands for, as a tube: a box of this size, hollow and open at both z ends.</summary>
    public class MeshCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize() { return size * 0.5f; }
        internal override bool Hollow() { return true; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        bool m_bKinematic;
        // A body made kinematic stops: physics no longer moves it, and it starts again from rest.
        public bool isKinematic
        {
            get { return m_bKinematic; }
            set { m_bKinematic = value; if (value) velocity = Vector3.zero; }
        }
        public bool useGravity = true;
        public float mass = 1f;
        Vector3 m_v3Accel, m_v3VelocityChange;

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Acceleration: m_v3Accel += force; break;
                case ForceMode.Impulse: m_v3VelocityChange += force / mass; break;
                case ForceMode.VelocityChange: m_v3VelocityChange += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }

        public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }

        // One fixed step: the forces since the last one, gravity, the solid surfaces it touches, then the move.
        internal void Step(float dt, Dictionary<KeyValuePair<Collider, Collider>, bool> touches, List<Collider> colliders)
        {
            Vector3 accel = m_v3Accel, change = m_v3VelocityChange;
            m_v3Accel = m_v3VelocityChange = Vector3.zero;
            if (isKinematic) return;
            velocity += accel * dt + change + (useGravity ? g_v3Gravity * dt : Vector3.zero);
            foreach (KeyValuePair<KeyValuePair<Collider, Collider>, bool> kv in touches)
            {
                if (kv.Value) continue;
                Collider mine = kv.Key.Key.AttachedRigidbody() == this ? kv.Key.Key : kv.Key.Value.AttachedRigidbody() == this ? kv.Key.Value : null;
                if (mine == null) continue;
                Collider other = mine == kv.Key.Key ? kv.Key.Value : kv.Key.Key;
                foreach (Vector3 n in other.NormalsToward(mine, colliders))
                {
                    float into = Vector3.Dot(velocity, n);
                    if (into < 0) velocity -= n * into;
                }
            }
            transform.position += velocity * dt;
        }

        static readonly Vector3 g_v3Gravity = new Vector3(0, -9.81f, 0);
    }
}
