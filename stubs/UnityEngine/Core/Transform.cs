// Stand-in for UnityEngine.Transform and RectTransform (not Unity's code): hierarchy, local and
// world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in children.ToArray())
            {
                foreach (Transform t in child.SelfAndDescendants()) yield return t;
            }
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part) { next = child; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = lossyScale;
            if (m_Parent != null) m_Parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            m_Parent = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(gameObject);
            if (!worldPositionStays) return;
            this.position = position;
            this.rotation = rotation;
            Vector3 parentScale = p != null ? p.lossyScale : Vector3.one;
            m_LocalScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
        }

        static float Divide(float a, float b) { return b == 0f ? a : a / b; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.normalized; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation; Unity's lossyScale also reflects
        /// rotated, non-uniformly scaled parents, so the two differ there.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, s) : s;
            }
        }

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        // Moves in the object's own axes.
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        // Turns about the object's own axes.
        public void Rotate(Vector3 eulers) { localRotation = m_LocalRotation * Quaternion.Euler(eulers); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        internal void BecomeRect()
        {
            RectTransform rect = new RectTransform();
            rect.m_LocalPosition = m_LocalPosition;
            rect.m_LocalRotation = m_LocalRotation;
            rect.m_LocalScale = m_LocalScale;
            rect.m_Parent = m_Parent;
            GameObject go = gameObject;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = rect;
            foreach (Transform child in children)
            {
                child.m_Parent = rect;
                rect.children.Add(child);
            }
            go.components[go.components.IndexOf(this)] = rect;
            rect.m_GameObject = go;
            go.m_Transform = rect;
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        /// <summary>
        /// Reads and writes localPosition directly, ignoring anchors and the parent's size; Unity
        /// measures anchoredPosition from the anchor point, so the two agree only when that point
        /// lies at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        /// <summary>
        /// Size is sizeDelta alone, so stretched anchors are ignored, while Unity adds the parent's
        /// size times (anchorMax - anchorMin); with the defaults, pivot (0.5, 0.5) and sizeDelta
        /// (100, 100) give a rect from (-50, -50), 100 by 100, as in Unity.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
