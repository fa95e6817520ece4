// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local/world values, UI rect values).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalEuler;
        internal Vector3 m_LocalScale = Vector3.one;

        protected Transform()
        {
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent) || m_Destroyed)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: the new parent is a child of " + name);
                    return;
                }
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            GameObject go = m_GameObject;
            bool before = go.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            bool after = go.activeInHierarchy;
            if (go.m_InWorld && before != after)
            {
                if (after)
                {
                    Lifecycle.Activate(go);
                }
                else
                {
                    Lifecycle.Deactivate(go);
                }
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        internal void SetParentRaw(Transform p)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
        }

        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            if (n.Length == 0)
            {
                return this;
            }
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                if (part == "..")
                {
                    next = t.m_Parent;
                }
                else
                {
                    foreach (Transform c in t.m_Children)
                    {
                        if (c.name == part)
                        {
                            next = c;
                            break;
                        }
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            if (m_Parent == null)
            {
                return 0;
            }
            return m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > list.Count)
            {
                index = list.Count;
            }
            list.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            // By index like Unity's: reparenting children during the loop does not throw.
            for (int i = 0; i < m_Children.Count; i++)
            {
                yield return m_Children[i];
            }
        }

        // ---- local values ----

        internal virtual Vector3 GetLocalPosition()
        {
            return m_LocalPosition;
        }

        internal virtual void SetLocalPosition(Vector3 v)
        {
            m_LocalPosition = v;
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set
            {
                SetLocalPosition(value);
            }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set
            {
                m_LocalRotation = value;
                m_LocalEuler = value.eulerAngles;
            }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEuler; }
            set
            {
                m_LocalEuler = value;
                m_LocalRotation = Quaternion.Euler(value);
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set
            {
                m_LocalScale = value;
            }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(m_LocalRotation) * (v - localPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        internal void CopyValuesFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalEuler = src.m_LocalEuler;
            m_LocalScale = src.m_LocalScale;
            RectTransform a = this as RectTransform;
            RectTransform b = src as RectTransform;
            if (a != null && b != null)
            {
                a.m_AnchorMin = b.m_AnchorMin;
                a.m_AnchorMax = b.m_AnchorMax;
                a.m_AnchoredPosition = b.m_AnchoredPosition;
                a.m_SizeDelta = b.m_SizeDelta;
                a.m_Pivot = b.m_Pivot;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Right = 1,
            Top = 2
        }

        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchoredPosition;
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        // Where the anchors point inside the parent rect, in the parent's local space; anchoredPosition is
        // measured from there (localPosition = reference + anchoredPosition).
        Vector2 AnchorReference()
        {
            RectTransform p = m_Parent as RectTransform;
            if (p == null)
            {
                return Vector2.zero;
            }
            Rect pr = p.rect;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 r = AnchorReference();
            return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 v)
        {
            Vector2 r = AnchorReference();
            m_AnchoredPosition = new Vector2(v.x - r.x, v.y - r.y);
            m_LocalPosition = v;
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        Vector2 Size()
        {
            RectTransform p = m_Parent as RectTransform;
            Vector2 size = m_SizeDelta;
            if (p != null && (m_AnchorMin.x != m_AnchorMax.x || m_AnchorMin.y != m_AnchorMax.y))
            {
                Rect pr = p.rect;
                size.x += pr.width * (m_AnchorMax.x - m_AnchorMin.x);
                size.y += pr.height * (m_AnchorMax.y - m_AnchorMin.y);
            }
            return size;
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
