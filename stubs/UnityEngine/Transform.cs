// Stand-in for Unity's Transform and RectTransform, in 2D: position, a turn about z and scale, through the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 lp;
        float angle;
        Vector3 ls = Vector3.one;

        public virtual Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        float WorldAngle => angle + (_parent == null ? 0 : _parent.WorldAngle);

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, Norm(WorldAngle));
            set => angle = value.z - (_parent == null ? 0 : _parent.WorldAngle);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, WorldAngle);
            set => eulerAngles = value.eulerAngles;
        }

        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);

        internal static float Norm(float a) => (a % 360 + 360) % 360;

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = Turn(Vector3.Scale(ls, p), angle) + localPosition;
            return _parent == null ? v : _parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null)
                p = _parent.InverseTransformPoint(p);
            Vector3 v = Turn(p - localPosition, -angle);
            return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
        }

        // Moves along the object's own axes (its turn through the hierarchy), as Unity's Space.Self.
        public void Translate(Vector3 translation) => position += Turn(translation, WorldAngle);

        /// <summary>
        /// Both Rotate overloads use only the z part, so x and y are ignored. Unity's Rotate turns
        /// the object about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
        public void Rotate(float x, float y, float z) => angle += z;

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// No OnTransformParentChanged or OnTransformChildrenChanged message is sent here. Unity
        /// sends these when an object's parent changes.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            float turn = WorldAngle;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                angle = turn - (p == null ? 0 : p.WorldAngle);
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (gameObject.activeInHierarchy != wasActive)
            {
                if (wasActive)
                    PlayerLoop.Deactivate(gameObject);
                else
                    PlayerLoop.Activate(gameObject);
            }
        }

        // A child's name, or a path of names ("a/b"); inactive children too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
                _parent.children.Add(this);
            }
        }

        // This object and everything under it, depth first, parents before children.
        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.Subtree())
                    yield return d;
        }

        // A UI component came: the object's Transform becomes a RectTransform in the same place.
        internal void BecomeRect()
        {
            var r = new RectTransform { go = go, _parent = _parent, children = children, angle = angle, ls = ls };
            go.components[0] = r;
            PlayerLoop.components[PlayerLoop.components.IndexOf(this)] = r;
            if (_parent != null)
                _parent.children[_parent.children.IndexOf(this)] = r;
            foreach (Transform c in children)
                c._parent = r;
            r.localPosition = lp;
            destroyed = true;
        }
    }

    // anchoredPosition is the pivot's offset from the anchors' reference point in the parent's rect.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta;
        Vector3 ap;

        public Vector3 anchoredPosition3D { get => ap; set => ap = value; }

        public Vector2 anchoredPosition
        {
            get => ap;
            set => ap = new Vector3(value.x, value.y, ap.z);
        }

        public Rect rect
        {
            get
            {
                Vector2 s = parent is RectTransform p ? Vector2.Scale(p.rect.size, anchorMax - anchorMin) + sizeDelta : sizeDelta;
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }

        Vector2 Reference()
        {
            if (!(parent is RectTransform p))
                return Vector2.zero;
            Rect r = p.rect;
            return r.min + Vector2.Scale(r.size, anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot));
        }

        public override Vector3 localPosition
        {
            get { Vector2 r = Reference(); return new Vector3(r.x + ap.x, r.y + ap.y, ap.z); }
            set { Vector2 r = Reference(); ap = new Vector3(value.x - r.x, value.y - r.y, value.z); }
        }

        // The rect in world units, as an axis-aligned box.
        internal Rect WorldRect()
        {
            Rect r = rect;
            Vector3 a = TransformPoint(r.min), b = TransformPoint(r.max);
            Vector3 c = TransformPoint(new Vector2(r.x, r.y + r.height)), d = TransformPoint(new Vector2(r.x + r.width, r.y));
            float x0 = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), x1 = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
            float y0 = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)), y1 = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }
    }
}
