// Stand-in for the Unity engine's Transform: a local position, rotation and scale under a parent,
// the world values worked out from them, and the children, which a Transform enumerates.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is defined here, unlike Unity's Space, which also has World.
    /// </summary>
    public enum Space { Self }

    public class Transform : Component, IEnumerable
    {
        Transform m_trsParent;
        internal List<Transform> m_listChildren = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_trsParent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            SetParentRaw(p);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (p != null && p.gameObject.m_bInScene && !gameObject.m_bInScene) Engine.Register(gameObject);
            if (p != null) gameObject.Activate();
        }

        internal void SetParentRaw(Transform p)
        {
            if (m_trsParent != null) m_trsParent.m_listChildren.Remove(this);
            m_trsParent = p;
            if (p != null) p.m_listChildren.Add(this);
        }

        internal void CopyLocal(Transform src)
        {
            localPosition = src.localPosition;
            localRotation = src.localRotation;
            localScale = src.localScale;
        }

        public Transform root { get { return m_trsParent == null ? this : m_trsParent.root; } }
        public int childCount { get { return m_listChildren.Count; } }
        public Transform GetChild(int i) { return m_listChildren[i]; }

        public IEnumerator GetEnumerator() { return m_listChildren.ToArray().GetEnumerator(); }

        public Vector3 lossyScale
        {
            get { return m_trsParent == null ? localScale : Vector3.Scale(m_trsParent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_trsParent == null ? localPosition : m_trsParent.TransformPoint(localPosition); }
            set { localPosition = m_trsParent == null ? value : m_trsParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_trsParent == null ? localRotation : m_trsParent.rotation * localRotation; }
            set { localRotation = m_trsParent == null ? value : Quaternion.Inverse(m_trsParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        // Setting up or right turns the object the shortest way onto that direction, as Unity does.
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = FromTo(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = FromTo(Vector3.right, value); }
        }

        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            if (axis.sqrMagnitude < 1e-10f) axis = Vector3.Cross(from, System.Math.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up);
            return Quaternion.AngleAxis(Vector3.Angle(from, to), axis);
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        // About an axis given in this object's frame (Self).
        public void Rotate(Vector3 axis, float angle, Space space = Space.Self)
        {
            // The space argument is never read, so the axis is always taken in this object's frame
            // and turned into world space before the turn. That matches Unity's Space.Self, but
            // Unity would use the axis as given in world space for Space.World.
            rotation = Quaternion.AngleAxis(angle, TransformDirection(axis)) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }

        public void LookAt(Vector3 target, Vector3 worldUp)
        {
            Vector3 d = target - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        // A path "a/b" walks down the children by name.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.m_listChildren)
                    if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }
    }
}
