// Stand-in for UnityEngine physics (Unity engine, not available here): colliders are simple world-space shapes
// (oriented boxes, capsules/spheres, 2D boxes/circles); raycasts, trigger messages, CharacterController.Move, Rigidbody.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Models colliders as world-space boxes, or as capsule segments with a radius, and tests them
    /// with ray slabs, sampled closest points and bounds checks. Slide moves a collider one axis at
    /// a time and undoes any step that starts a new overlap; CharacterController.Move and
    /// Rigidbody.Simulate both rely on it. Triggers compares this pass's overlapping pairs with the
    /// last pass's pairs to send enter, stay and exit messages through Engine.Send.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = M.Norm(direction); }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        internal bool Live => !destroyed && enabled && go.activeInHierarchy;
        // world shape: a box (centre, half extents, rotation) or a capsule (segment a-b, radius)
        internal virtual bool IsBox => false;
        internal virtual Vector3 Half => default;
        internal virtual (Vector3 a, Vector3 b, float r) Capsule => default;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        protected (Vector3, Vector3, float) Upright(float radius, float height)
        {
            var s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float h = Math.Max(0, height * Math.Abs(s.y) / 2 - r);
            var up = transform.rotation * new Vector3(0, h, 0); var c = WorldCenter;
            return (c - up, c + up, r);
        }
        internal (Vector3 min, Vector3 max) Bounds()
        {
            if (!IsBox) { var (a, b, r) = Capsule; var e = new Vector3(r, r, r); return (Min(a, b) - e, Max(a, b) + e); }
            var h = Half; var q = transform.rotation; var c = WorldCenter;
            Vector3 ax = q * new Vector3(h.x, 0, 0), ay = q * new Vector3(0, h.y, 0), az = q * new Vector3(0, 0, h.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return (c - ext, c + ext);
        }
        static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        internal Vector3 ClosestPoint(Vector3 p)
        {
            if (!IsBox) { var (a, b, r) = Capsule; var s = Physics.OnSegment(a, b, p); var d = p - s; return d.magnitude <= r ? p : s + M.Norm(d) * r; }
            var h = Half; var q = transform.rotation; var l = M.Inverse(q) * (p - WorldCenter);
            return WorldCenter + q * new Vector3(Clamp(l.x, h.x), Clamp(l.y, h.y), Clamp(l.z, h.z));
        }
        static float Clamp(float v, float h) => Math.Max(-h, Math.Min(h, v));
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
        internal override bool IsBox => true;
        internal override Vector3 Half => M.Scale(transform.lossyScale, size) / 2;
    }
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override (Vector3, Vector3, float) Capsule { get { var s = transform.lossyScale; var c = WorldCenter; return (c, c, radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)))); } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        /// <summary>
        /// The capsule always runs along the local y axis here. Unity's CapsuleCollider has a
        /// direction setting for x, y or z.
        /// </summary>
        internal override (Vector3, Vector3, float) Capsule => Upright(radius, height);
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public Vector3 velocity { get; private set; }
        internal override (Vector3, Vector3, float) Capsule => Upright(radius, height);
        public void Move(Vector3 motion)
        {
            var start = transform.position;
            // Unity sweeps the capsule, climbs steps and slopes by stepOffset and slopeLimit, and
            // returns CollisionFlags. Here Move returns nothing and only slides axis by axis.
            if (Live) Physics.Slide(this, motion); else transform.position = start + motion;
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : default;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        internal void Simulate()
        {
            if (isKinematic) return;
            // Gravity is fixed at -9.81 on y here, with no mass, drag or rotation. Where an axis
            // moved under half its intended step, that axis's velocity is zeroed instead of the
            // solver response Unity uses.
            if (useGravity) velocity = velocity + new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
            var col = GetComponent<Collider>();
            var before = transform.position; var motion = velocity * Time.fixedDeltaTime;
            if (col != null && col.Live && !col.isTrigger)
            {
                Physics.Slide(col, motion);
                var moved = transform.position - before;
                velocity = new Vector3(Stopped(moved.x, motion.x) ? 0 : velocity.x, Stopped(moved.y, motion.y) ? 0 : velocity.y, Stopped(moved.z, motion.z) ? 0 : velocity.z);
            }
            else transform.position = before + motion;
        }
        static bool Stopped(float moved, float wanted) => wanted != 0 && Math.Abs(moved) < Math.Abs(wanted) * 0.5f;
    }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal bool Live => !destroyed && enabled && go.activeInHierarchy;
        internal Vector2 Center { get { var p = transform.TransformPoint(new Vector3(offset.x, offset.y, 0)); return new Vector2(p.x, p.y); } }
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = new Vector2(1, 1); }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Component a, Component b)> contacts = new HashSet<(Component, Component)>();
        // the layer pairs the project's settings keep from colliding
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static (int, int) LayerPair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(LayerPair(layer1, layer2)); else ignoredLayers.Remove(LayerPair(layer1, layer2));
        }
        static bool Ignored(Component a, Component b) => ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer));

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            var d = M.Norm(direction); float best = maxDistance; bool any = false;
            foreach (var c in All<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                if (RayHit(c, origin, d, out float t) && t <= best) { best = t; any = true; hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t }; }
            }
            return any;
        }

        // distance along the ray to where it enters the shape; a ray starting inside does not hit it
        static bool RayHit(Collider c, Vector3 o, Vector3 d, out float t)
        {
            t = 0;
            if (c.IsBox)
            {
                var q = M.Inverse(c.transform.rotation); Vector3 lo = q * (o - c.WorldCenter), ld = q * d, h = c.Half;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                float[] O = { lo.x, lo.y, lo.z }, D = { ld.x, ld.y, ld.z }, H = { h.x, h.y, h.z };
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(D[i]) < 1e-9f) { if (Math.Abs(O[i]) > H[i]) return false; continue; }
                    float t1 = (-H[i] - O[i]) / D[i], t2 = (H[i] - O[i]) / D[i];
                    near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
                }
                t = near;
                return near <= far && near >= 0;
            }
            var (a, b, r) = c.Capsule;
            // closest point of the segment to the ray, then a sphere there
            float best = float.MaxValue; Vector3 centre = a;
            // The capsule is treated as the sphere at the nearest of nine evenly spaced segment
            // points. Hit distance and point can therefore differ from Unity's exact capsule test.
            for (int i = 0; i <= 8; i++)
            {
                var p = a + (b - a) * (i / 8f); var along = Math.Max(0, M.Dot(p - o, d)); var dist = (o + d * along - p).magnitude;
                if (dist < best) { best = dist; centre = p; }
            }
            var oc = o - centre; float bq = M.Dot(oc, d), cq = M.Dot(oc, oc) - r * r, disc = bq * bq - cq;
            if (disc < 0 || cq < 0) return false;
            t = -bq - (float)Math.Sqrt(disc);
            return t >= 0;
        }

        internal static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            var ab = b - a; float l = M.Dot(ab, ab);
            return l < 1e-9f ? a : a + ab * Math.Max(0, Math.Min(1, M.Dot(p - a, ab) / l));
        }

        static bool Apart((Vector3 min, Vector3 max) bx, (Vector3 min, Vector3 max) by) =>
            bx.max.x < by.min.x || by.max.x < bx.min.x || bx.max.y < by.min.y || by.max.y < bx.min.y || bx.max.z < by.min.z || by.max.z < bx.min.z;
        // shapes whose bounds overlap: boxes count as touching; a capsule against anything is checked closely
        static bool Overlap(Collider x, Collider y)
        {
            // Boxes whose world-aligned bounds meet count as overlapping even when the rotated
            // boxes don't touch. Unity tests the actual oriented shapes.
            if (x.IsBox && y.IsBox) return true;
            if (x.IsBox) (x, y) = (y, x);
            var (a, b, r) = x.Capsule;
            // walk to the closest pair of points between the segment and the other shape
            var p = OnSegment(a, b, y.WorldCenter);
            for (int i = 0; i < 4; i++) p = OnSegment(a, b, y.ClosestPoint(p));
            return (y.ClosestPoint(p) - p).magnitude <= r;
        }

        static IEnumerable<T> All<T>() where T : Component
        {
            foreach (var go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t && (t is Collider c3 ? c3.Live : !(t is Collider2D c2) || c2.Live)) yield return t;
        }

        // moves a collider by motion axis by axis; an axis step that would newly overlap a solid collider (of a layer that
        // collides with its own) is dropped
        internal static void Slide(Collider self, Vector3 motion)
        {
            var solids = All<Collider>().Where(c => !c.isTrigger && c.gameObject != self.gameObject && !Ignored(self, c)).Select(c => (c, b: c.Bounds())).ToList();
            var t = self.transform;
            List<Collider> Touching() { var b = self.Bounds(); return solids.Where(s => !Apart(b, s.b) && Overlap(self, s.c)).Select(s => s.c).ToList(); }
            foreach (var step in new[] { new Vector3(motion.x, 0, 0), new Vector3(0, motion.y, 0), new Vector3(0, 0, motion.z) })
            {
                if (step.x == 0 && step.y == 0 && step.z == 0) continue;
                var before = Touching();
                var from = t.position; t.position = from + step;
                if (Touching().Any(s => !before.Contains(s))) t.position = from;
            }
        }

        static bool Overlap2D(Collider2D x, Collider2D y)
        {
            if (x is CircleCollider2D && y is BoxCollider2D) (x, y) = (y, x);
            // Rotation is ignored here, so 2D boxes are axis-aligned, unlike in Unity's 2D
            // physics.
            Vector2 cx = x.Center, cy = y.Center; var sx = x.transform.lossyScale; var sy = y.transform.lossyScale;
            float dx = Math.Abs(cx.x - cy.x), dy = Math.Abs(cx.y - cy.y);
            if (y is CircleCollider2D cc)
            {
                float r = cc.radius * Math.Max(Math.Abs(sy.x), Math.Abs(sy.y));
                if (x is CircleCollider2D c1) return Math.Sqrt(dx * dx + dy * dy) <= r + c1.radius * Math.Max(Math.Abs(sx.x), Math.Abs(sx.y));
                var hb = ((BoxCollider2D)x).size; float ex = Math.Max(0, dx - Math.Abs(hb.x * sx.x) / 2), ey = Math.Max(0, dy - Math.Abs(hb.y * sx.y) / 2);
                return Math.Sqrt(ex * ex + ey * ey) <= r;
            }
            Vector2 ax = ((BoxCollider2D)x).size, ay = ((BoxCollider2D)y).size;
            return dx * 2 <= Math.Abs(ax.x * sx.x) + Math.Abs(ay.x * sy.x) && dy * 2 <= Math.Abs(ax.y * sx.y) + Math.Abs(ay.y * sy.y);
        }

        // trigger messages for pairs where either collider is a trigger and they overlap (3D: of layers that collide)
        internal static void Triggers()
        {
            var now = new HashSet<(Component, Component)>();
            var all3 = All<Collider>().Select(c => (c, b: c.Bounds())).ToList(); var all2 = All<Collider2D>().ToList();
            // No Rigidbody is required here, while Unity sends trigger messages only when the pair
            // involves a Rigidbody. No OnCollision messages are ever sent for solid contacts.
            foreach (var (tr, tb) in all3.Where(x => x.c.isTrigger))
                foreach (var (o, ob) in all3)
                    if (o.gameObject != tr.gameObject && (!o.isTrigger || o.GetInstanceID() < tr.GetInstanceID()) && !Ignored(tr, o) && !Apart(tb, ob) && Overlap(tr, o)) now.Add((tr, o));
            foreach (var tr in all2.Where(c => c.isTrigger))
                foreach (var o in all2)
                    if (o.gameObject != tr.gameObject && (!o.isTrigger || o.GetInstanceID() < tr.GetInstanceID()) && Overlap2D(tr, o)) now.Add((tr, o));
            foreach (var p in now) Notify(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in contacts.ToArray())
                if (!now.Contains(p) && !Object.IsNull(p.a) && !Object.IsNull(p.b) && Alive(p.a) && Alive(p.b)) Notify(p, "OnTriggerExit");
            contacts.Clear(); contacts.UnionWith(now);
        }
        static bool Alive(Component c) => c is Collider c3 ? c3.Live : ((Collider2D)c).Live;
        static void Notify((Component a, Component b) p, string msg)
        {
            if (p.a is Collider2D) msg += "2D";
            foreach (var c in p.a.gameObject.components.ToArray()) if (c is MonoBehaviour mb) Engine.Send(mb, msg, p.b);
            foreach (var c in p.b.gameObject.components.ToArray()) if (c is MonoBehaviour mb) Engine.Send(mb, msg, p.a);
        }
    }
}
