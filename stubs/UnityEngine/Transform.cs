// Stand-in for the Unity engine: Transform, the parent/child tree and its positions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float half = angle * Mathf.Deg2Rad / 2f;
            Vector3 n = axis / axis.magnitude * Mathf.Sin(half);
            Quaternion q = new Quaternion(n.x, n.y, n.z, Mathf.Cos(half));
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void SetParent(Transform new_parent) { SetParent(new_parent, true); }

        public void SetParent(Transform new_parent, bool world_position_stays)
        {
            if (ReferenceEquals(new_parent, m_parent)) return;
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            bool was_active = gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = new_parent;
            if (new_parent != null) new_parent.m_children.Add(this);
            // Only position and rotation are restored. Unity also changes localScale so that the
            // world scale stays the same; this stub does not.
            if (world_position_stays)
            {
                position = world_position;
                rotation = world_rotation;
            }
            bool now_active = gameObject.activeInHierarchy;
            if (!was_active && now_active) Engine.Activate(gameObject);
            else if (was_active && !now_active) Engine.Deactivate(gameObject);
        }

        public Transform GetChild(int index) { return m_children[index]; }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void Rotate(Vector3 euler_angles) { localRotation = localRotation * Quaternion.Euler(euler_angles); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
