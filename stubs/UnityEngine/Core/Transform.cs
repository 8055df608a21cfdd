// Stand-in for UnityEngine.Transform, RectTransform and RectTransformUtility (Unity engine, not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = new Vector3(1, 1, 1);
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => parentT == null ? ls : M.Scale(parentT.lossyScale, ls);
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : M.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * M.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var q = M.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                ls = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            if (was != go.activeInHierarchy) { if (was) GameObject.Deactivate(go); else GameObject.Activate(go); }
        }

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.magnitude > 1e-6f) rotation = M.LookRotation(d, new Vector3(0, 1, 0));
        }
        public void Translate(Vector3 translation, Space relativeTo) => position = position + (relativeTo == Space.World ? translation : rotation * translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 axis, float angle) => rotation = rotation * M.AngleAxis(angle, axis);
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// In this stub anchoredPosition is just the x and y of localPosition, with anchors and
        /// pivot ignored, whereas Unity measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public static class RectTransformUtility
    {
        // screen-space UI: a RectTransform covers sizeDelta (scaled) around its position
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            if (rect == null) return false;
            Vector3 p = rect.position, s = rect.lossyScale; var d = rect.sizeDelta;
            // The rect is always centred on its position here, with pivot ignored and no camera
            // argument, unlike Unity, which tests against the rect's pivot-based corners through a
            // camera.
            return Math.Abs(screenPoint.x - p.x) <= Math.Abs(d.x * s.x) / 2 && Math.Abs(screenPoint.y - p.y) <= Math.Abs(d.y * s.y) / 2;
        }
    }

    // small vector/quaternion helpers the stand-in needs beyond what the scripts use
    static class M
    {
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Norm(Vector3 v) { var m = v.magnitude; return m > 1e-9f ? v / m : new Vector3(0, 0, 0); }
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion AngleAxis(float deg, Vector3 axis)
        {
            var a = Norm(axis); float h = deg * (float)Math.PI / 360f, s = (float)Math.Sin(h);
            return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(h));
        }
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            var f = Norm(forward); var r = Norm(Cross(up, f));
            if (r.magnitude < 1e-6f) r = Norm(Cross(new Vector3(0, 0, 1), f));
            var u = Cross(f, r);
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z, t = m00 + m11 + m22;
            if (t > 0) { float s = (float)Math.Sqrt(t + 1) * 2; return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, s / 4); }
            if (m00 > m11 && m00 > m22) { float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2; return new Quaternion(s / 4, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s); }
            if (m11 > m22) { float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2; return new Quaternion((m01 + m10) / s, s / 4, (m12 + m21) / s, (m02 - m20) / s); }
            { float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2; return new Quaternion((m02 + m20) / s, (m12 + m21) / s, s / 4, (m10 - m01) / s); }
        }
    }
}
