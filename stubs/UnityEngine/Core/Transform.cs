// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and its local/world maths.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition;
        private Quaternion m_localRotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// This is internal here, unlike Unity, where Transform.root is public.
        /// </summary>
        internal Transform root
        {
            get { return (object)m_parent == null ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            // A bad index throws the list's ArgumentOutOfRangeException here, unlike Unity, which
            // throws a UnityException.
            return m_children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent))
                return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = (object)p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineLoop.RefreshTree(m_go);
        }

        /// <summary>Finds a child by name, or a descendant by path "a/b" (inactive ones too).</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_children.Find(c => c.name == part);
                if ((object)t == null)
                    return null;
            }
            return t;
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        internal virtual Vector3 GetLocalPosition()
        {
            return m_localPosition;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            m_localPosition = value;
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            get { return (object)m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return (object)m_parent == null ? q : m_parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(m_localRotation) * (((object)m_parent == null ? p : m_parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(q.x, m_localScale.x), Div(q.y, m_localScale.y), Div(q.z, m_localScale.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public void SetPositionAndRotation(Vector3 pos, Quaternion rot)
        {
            position = pos;
            rotation = rot;
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            m_localRotation = m_localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        internal virtual void CopyLocal(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            m_localScale = src.m_localScale;
        }

        /// <summary>Takes the place of another transform (AddComponent of a RectTransform replaces the Transform).</summary>
        internal void TakeOver(Transform old)
        {
            m_parent = old.m_parent;
            CopyLocal(old);
            if ((object)m_parent != null)
                m_parent.m_children[m_parent.m_children.IndexOf(old)] = this;
            foreach (var c in old.m_children)
            {
                c.m_parent = this;
                m_children.Add(c);
            }
            old.m_children.Clear();
            old.m_destroyed = true;
        }
    }

    public sealed partial class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical,
        }

        private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_sizeDelta = new Vector2(100, 100);
        private float m_z;

        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }

        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }

        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }

        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

        public Vector2 anchoredPosition { get; set; }

        private static Vector2 Mul(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        private Rect ParentRect
        {
            get { return m_parent is RectTransform ? ((RectTransform)m_parent).rect : new Rect(0, 0, 0, 0); }
        }

        public Rect rect
        {
            get
            {
                var size = Mul(ParentRect.size, m_anchorMax - m_anchorMin) + m_sizeDelta;
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>Where anchoredPosition (0,0) lies in the parent's space: the anchors lerped by the pivot.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                var a = m_anchorMin + Mul(m_anchorMax - m_anchorMin, m_pivot);
                return pr.position + Mul(pr.size, a);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            var p = AnchorReference + anchoredPosition;
            return new Vector3(p.x, p.y, m_z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            anchoredPosition = new Vector2(value.x, value.y) - AnchorReference;
            m_z = value.z;
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Mul(m_sizeDelta, m_pivot); }
            set
            {
                var d = value - offsetMin;
                m_sizeDelta = m_sizeDelta - d;
                anchoredPosition += Mul(d, Vector2.one - m_pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var fill = Mul(ParentRect.size, m_anchorMax - m_anchorMin);
            if (axis == Axis.Horizontal)
                m_sizeDelta.x = size - fill.x;
            else
                m_sizeDelta.y = size - fill.y;
        }

        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            var r = src as RectTransform;
            if (r == null)
            {
                localPosition = src.localPosition;
                return;
            }
            m_anchorMin = r.m_anchorMin;
            m_anchorMax = r.m_anchorMax;
            m_pivot = r.m_pivot;
            m_sizeDelta = r.m_sizeDelta;
            anchoredPosition = r.anchoredPosition;
            m_z = r.m_z;
        }
    }
}
