// Stand-in for UnityEngine's 2D physics: colliders as boxes (a plain Collider2D is a 1x1 box) from
// their size and offset under the transform, projected onto the xy plane as axis-aligned boxes;
// Raycast/RaycastAll/BoxCast/CircleCast against the active, enabled colliders on the layer mask
// (a zero direction or distance makes a cast an overlap test at its origin; hits are sorted by
// distance); Rigidbody2D velocity moves the transform each frame (no gravity, no forces, no
// pushing apart); and OnTriggerEnter2D/OnCollisionEnter2D when two colliders start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Collider2D() { Physics2D.Register(this); }

        /// <summary>The box's size in its own space; 1x1 for a plain Collider2D.</summary>
        internal virtual Vector2 LocalSize { get { return new Vector2(1, 1); } }

        /// <summary>The world-space axis-aligned box: centre and half extents.</summary>
        internal void Bounds(out Vector2 centre, out Vector2 half)
        {
            Transform t = transform;
            centre = t.TransformPoint(offset);
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 ex = r * new Vector3(LocalSize.x * s.x / 2f, 0, 0);
            Vector3 ey = r * new Vector3(0, LocalSize.y * s.y / 2f, 0);
            half = new Vector2(Math.Abs(ex.x) + Math.Abs(ey.x), Math.Abs(ex.y) + Math.Abs(ey.y));
        }

        internal Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 LocalSize { get { return size; } }
    }

    public sealed class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }
        public Rigidbody2D() { Physics2D.Register(this); }
    }

    /// <summary>What OnCollisionEnter2D receives: collider is the other object's collider.</summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; private set; }
    }

    public struct Ray2D
    {
        Vector2 originField, directionField;
        public Ray2D(Vector2 origin, Vector2 direction) { originField = origin; directionField = direction.normalized; }
        public Vector2 origin { get { return originField; } }
        public Vector2 direction { get { return directionField; } set { directionField = value.normalized; } }
    }

    public struct RaycastHit2D
    {
        internal Collider2D colliderField;
        internal float distance;
        public Collider2D collider { get { return colliderField; } }
        public Transform transform { get { return colliderField != null ? colliderField.transform : null; } }
        /// <summary>True when the query hit something.</summary>
        public static implicit operator bool(RaycastHit2D hit) { return hit.colliderField != null; }
    }

    public static class Physics2D
    {
        /// <summary>Every layer but Ignore Raycast (2), as in Unity.</summary>
        const int DefaultRaycastLayers = ~(1 << 2);
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        static Physics2D()
        {
            Engine.BeforeUpdate += Simulate;
            Engine.OnReset += () => { colliders.Clear(); bodies.Clear(); touching.Clear(); };
        }

        internal static void Register(Collider2D c) { colliders.Add(c); }
        internal static void Register(Rigidbody2D b) { bodies.Add(b); }

        // ---- queries ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Cast(origin, Vector2.zero, 0f, direction, float.PositiveInfinity, DefaultRaycastLayers).FirstOrDefault();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, Vector2.zero, 0f, direction, distance, layerMask);
        }

        /// <summary>The angle is taken as 0 (the game always passes 0).</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, new Vector2(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f), 0f, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, Vector2.zero, Math.Abs(radius), direction, distance, layerMask).FirstOrDefault();
        }

        static List<Collider2D> Active()
        {
            colliders.RemoveAll(c => c.destroyed);
            return colliders.Where(c => c.isActiveAndEnabled).ToList();
        }

        /// <summary>Sweeps a shape (a box of half extents half, rounded by radius) from origin along direction.</summary>
        static RaycastHit2D[] Cast(Vector2 origin, Vector2 half, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero || distance < 0) distance = 0;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector2 centre, out Vector2 h);
                if (SweepRoundedBox(origin, dir, distance, centre, h + half, radius, out float t))
                    hits.Add(new RaycastHit2D { colliderField = c, distance = t });
            }
            return hits.OrderBy(x => x.distance).ToArray();
        }

        /// <summary>Whether a point lies in a box of half extents h around c, rounded by radius r.</summary>
        static bool Inside(Vector2 p, Vector2 c, Vector2 h, float r, bool strict)
        {
            float qx = Math.Abs(p.x - c.x) - h.x, qy = Math.Abs(p.y - c.y) - h.y;
            if (qx < 0 && qy < 0) return true;
            float dx = Math.Max(qx, 0), dy = Math.Max(qy, 0), d2 = dx * dx + dy * dy;
            return strict ? d2 < r * r : d2 <= r * r;
        }

        /// <summary>The first t in [0, maxT] at which o + d*t enters the rounded box; 0 when o starts inside.</summary>
        static bool SweepRoundedBox(Vector2 o, Vector2 d, float maxT, Vector2 c, Vector2 h, float r, out float t)
        {
            t = 0;
            if (Inside(o, c, h, r, false)) return true;
            if (d == Vector2.zero || maxT <= 0) return false;
            float best = float.PositiveInfinity;
            if (Slab(o, d, c, new Vector2(h.x + r, h.y), out float t1)) best = Math.Min(best, t1);
            if (r > 0)
            {
                if (Slab(o, d, c, new Vector2(h.x, h.y + r), out float t2)) best = Math.Min(best, t2);
                for (int sx = -1; sx <= 1; sx += 2)
                    for (int sy = -1; sy <= 1; sy += 2)
                        if (RayCircle(o, d, new Vector2(c.x + sx * h.x, c.y + sy * h.y), r, out float t3)) best = Math.Min(best, t3);
            }
            if (best > maxT) return false;
            t = best;
            return true;
        }

        static bool Slab(Vector2 o, Vector2 d, Vector2 c, Vector2 h, out float t)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            t = 0;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? c.x - h.x : c.y - h.y), hi = (axis == 0 ? c.x + h.x : c.y + h.y);
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float a = (lo - oa) / da, b = (hi - oa) / da;
                tmin = Math.Max(tmin, Math.Min(a, b));
                tmax = Math.Min(tmax, Math.Max(a, b));
            }
            if (tmax < Math.Max(tmin, 0)) return false;
            t = Math.Max(tmin, 0);
            return true;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 p, float r, out float t)
        {
            t = 0;
            float fx = o.x - p.x, fy = o.y - p.y;
            float b = fx * d.x + fy * d.y, cc = fx * fx + fy * fy - r * r, disc = b * b - cc;
            if (disc < 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            return t >= 0;
        }

        // ---- the simulation step, before Update ----

        static void Simulate()
        {
            bodies.RemoveAll(b => b.destroyed);
            foreach (Rigidbody2D b in bodies.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy && b.velocity != Vector2.zero)
                    b.transform.position += (Vector3)(b.velocity * Time.deltaTime);

            List<Collider2D> active = Active();
            var bodyOf = active.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(int, int)>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Count; i++)
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider2D a = active[i], b = active[j];
                    Rigidbody2D ra = bodyOf[a], rb = bodyOf[b];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    a.Bounds(out Vector2 ca, out Vector2 ha);
                    b.Bounds(out Vector2 cb, out Vector2 hb);
                    if (!Inside(cb, ca, ha + hb, 0, true)) continue;
                    var key = (Math.Min(a.instanceId, b.instanceId), Math.Max(a.instanceId, b.instanceId));
                    now.Add(key);
                    if (!touching.Contains(key)) enters.Add((a, b));
                }
            touching = now;

            foreach (var (a, b) in enters)
            {
                if (a.destroyed || b.destroyed) continue;
                Rigidbody2D ra = bodyOf[a], rb = bodyOf[b];
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, ra, "OnTriggerEnter2D", b);
                    Send(b, rb, "OnTriggerEnter2D", a);
                }
                // As in Unity, a collision needs a body that is not kinematic.
                else if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))
                {
                    Send(a, ra, "OnCollisionEnter2D", new Collision2D(b));
                    Send(b, rb, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        /// <summary>To the scripts of the collider's object and of its body's object (disabled ones too, as in Unity).</summary>
        static void Send(Collider2D self, Rigidbody2D body, string message, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) Engine.Message(c, message, arg);
        }
    }
}
