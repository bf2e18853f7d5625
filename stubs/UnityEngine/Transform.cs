// Stand-in for the Unity engine (headless): Transform and RectTransform (2D layout math, z rotation only).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is defined in this stub; Unity's Space also has World.
    /// </summary>
    public enum Space
    {
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 m_LocalEuler;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return m_LocalEuler; }
            set { m_LocalEuler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        /// <summary>
        /// World angles here are per-axis sums of the angles up the parent chain, wrapped to 0 to
        /// 360. Unity composes full rotations, so the two agree only when every rotation is about z
        /// alone.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return parentRaw == null ? m_LocalEuler : Add(parentRaw.eulerAngles, m_LocalEuler); }
            set { localEulerAngles = parentRaw == null ? value : value - parentRaw.eulerAngles; }
        }

        public Vector3 position
        {
            get { return parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition); }
            set { localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform p = parentRaw; p != null; p = p.parentRaw) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
                return s;
            }
        }

        public Transform parent
        {
            get { return parentRaw; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentRaw != null) t = t.parentRaw;
                return t;
            }
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform a = p; a != null; a = a.parentRaw)
            {
                if (ReferenceEquals(a, this))
                {
                    Debug.LogError("SetParent: a transform cannot be parented under itself or its children (" + name + ")");
                    return;
                }
            }
            Vector3 wp = position, we = eulerAngles, ws = lossyScale;
            parentRaw?.children.Remove(this);
            parentRaw = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                eulerAngles = we;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(ws.x, ps.x, localScale.x), Div(ws.y, ps.y, localScale.y), Div(ws.z, ps.z, localScale.z));
            }
            Engine.Sync(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) => localEulerAngles = m_LocalEuler + eulers;

        /// <summary>
        /// This stub applies local scale, then only the z rotation, then localPosition, and repeats
        /// for each parent. Unity uses the full 3D rotation, so x and y angles are ignored here.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            double a = m_LocalEuler.z * Math.PI / 180.0;
            float c = (float)Math.Cos(a), n = (float)Math.Sin(a);
            Vector3 q = localPosition + new Vector3(s.x * c - s.y * n, s.x * n + s.y * c, s.z);
            return parentRaw == null ? q : parentRaw.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = (parentRaw == null ? w : parentRaw.InverseTransformPoint(w)) - localPosition;
            double a = -m_LocalEuler.z * Math.PI / 180.0;
            float c = (float)Math.Cos(a), n = (float)Math.Sin(a);
            Vector3 r = new Vector3(q.x * c - q.y * n, q.x * n + q.y * c, q.z);
            return new Vector3(Div(r.x, localScale.x, 0f), Div(r.y, localScale.y, 0f), Div(r.z, localScale.z, 0f));
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal virtual void CopyLayout(Transform from)
        {
            localPosition = from.localPosition;
            localScale = from.localScale;
            m_LocalEuler = from.m_LocalEuler;
        }

        private static float Div(float a, float b, float fallback) => b == 0f ? fallback : a / b;

        private static float Wrap(float d)
        {
            d %= 360f;
            return d < 0f ? d + 360f : d;
        }

        private static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(Wrap(a.x + b.x), Wrap(a.y + b.y), Wrap(a.z + b.z));
    }

    public class RectTransform : Transform
    {
        public enum Edge
        {
            Left,
            Right,
            Top,
            Bottom
        }

        /// <summary>
        /// These are plain fields in this stub, where Unity has properties. anchoredPosition is
        /// derived from localPosition, so changing anchors or pivot here leaves localPosition fixed
        /// and shifts anchoredPosition. Unity keeps anchoredPosition when anchors change from
        /// script.
        /// </summary>
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        private Vector2 ParentSize()
        {
            if (parentRaw is RectTransform p)
            {
                Rect r = p.rect;
                return new Vector2(r.width, r.height);
            }
            return new Vector2(Screen.width, Screen.height);
        }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize();
                float w = ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float h = ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        private Vector2 AnchorReference()
        {
            if (!(parentRaw is RectTransform p)) return Vector2.zero;
            Rect r = p.rect;
            return new Vector2(r.x + r.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                r.y + r.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference(); }
            set
            {
                Vector2 p = value + AnchorReference();
                localPosition = new Vector3(p.x, p.y, localPosition.z);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += new Vector2(d.x * (1f - pivot.x), d.y * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool vertical = edge == Edge.Top || edge == Edge.Bottom;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 ap = anchoredPosition;
            if (vertical)
            {
                anchorMin.y = anchorMax.y = anchor;
                sizeDelta.y = size;
                ap.y = end ? -inset - size * (1f - pivot.y) : inset + size * pivot.y;
            }
            else
            {
                anchorMin.x = anchorMax.x = anchor;
                sizeDelta.x = size;
                ap.x = end ? -inset - size * (1f - pivot.x) : inset + size * pivot.x;
            }
            anchoredPosition = ap;
        }

        internal override void CopyLayout(Transform from)
        {
            base.CopyLayout(from);
            if (from is RectTransform r)
            {
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
