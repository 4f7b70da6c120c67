// Plain stand-in for the Unity engine: 2D colliders, rigidbodies, queries, trigger messages and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "plant", "zombie", "wallet", "umbrella", "子弹" };
        public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        [NonSerialized] Vector2 v;
        RigidbodyType2D type;
        public float gravityScale = 1f;
        public Vector2 velocity { get => v; set { if (type != RigidbodyType2D.Static) v = value; } }
        public RigidbodyType2D bodyType { get => type; set { type = value; if (value == RigidbodyType2D.Static) v = Vector2.zero; } }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
        }
        /// <summary>
        /// Shapes here take no rotation or scale from the transform: offset is added unscaled, and
        /// size and radius are used as set, while Unity scales and rotates 2D colliders with their
        /// transform.
        /// </summary>
        internal Vector2 Center => (Vector2)transform.position + offset;
        /// <summary>Signed distance from the point to the shape: 0 or less is inside.</summary>
        internal abstract float Distance(Vector2 p);
        internal abstract (Vector2 min, Vector2 max) Bounds();
        /// <summary>A circle or capsule as a segment with a radius; null for a box.</summary>
        internal virtual (Vector2, Vector2, float)? Round() => null;
        public bool OverlapPoint(Vector2 point) => Distance(point) <= 0;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override float Distance(Vector2 p)
        {
            Vector2 d = p - Center;
            float dx = Mathf.Abs(d.x) - size.x / 2, dy = Mathf.Abs(d.y) - size.y / 2;
            float outside = new Vector2(MathF.Max(dx, 0), MathF.Max(dy, 0)).magnitude;
            return outside > 0 ? outside : MathF.Max(dx, dy);
        }
        internal override (Vector2, Vector2) Bounds() => (Center - size / 2, Center + size / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Distance(Vector2 p) => (p - Center).magnitude - radius;
        internal override (Vector2, Vector2, float)? Round() => (Center, Center, radius);
        internal override (Vector2, Vector2) Bounds() => (Center - Vector2.one * radius, Center + Vector2.one * radius);
    }

    public enum CapsuleDirection2D { Vertical, Horizontal }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public CapsuleDirection2D direction;
        internal override float Distance(Vector2 p)
        {
            var (a, b, r) = Round().Value;
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / ab.sqrMagnitude) : 0;
            return (p - (a + ab * t)).magnitude - r;
        }
        internal override (Vector2, Vector2) Bounds() => (Center - size / 2, Center + size / 2);
        internal override (Vector2, Vector2, float)? Round()
        {
            bool vertical = direction == CapsuleDirection2D.Vertical;
            float r = (vertical ? size.x : size.y) / 2, half = MathF.Max(0, (vertical ? size.y : size.x) / 2 - r);
            Vector2 axis = vertical ? new Vector2(0, half) : new Vector2(half, 0);
            return (Center - axis, Center + axis, r);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetState() { touching = new HashSet<(Collider2D, Collider2D)>(); cacheVersion = -1; }

        /// <summary>The colliders a query or a trigger can see: enabled, on active scene objects.</summary>
        static List<Collider2D> cache = new List<Collider2D>();
        static int cacheVersion = -1;
        internal static List<Collider2D> Live()
        {
            if (cacheVersion != Engine.Version) { cache = Engine.FindAll<Collider2D>().ToList(); cacheVersion = Engine.Version; }
            return cache.Where(c => c.enabled && !c.destroyed).ToList();
        }

        static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Live().Where(c => InMask(c, layerMask) && c.Distance(point) <= radius).ToArray();
        /// <summary>
        /// The angle argument is ignored, so the query box is always axis-aligned, while Unity
        /// rotates the box by that angle.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Vector2 min = point - size / 2, max = point + size / 2;
            return Live().Where(c =>
            {
                if (!InMask(c, layerMask)) return false;
                Vector2 q = new Vector2(Mathf.Clamp(c.Center.x, min.x, max.x), Mathf.Clamp(c.Center.y, min.y, max.y));
                return c.Distance(q) <= 0;
            }).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        /// <summary>
        /// Hits ordered by distance; a collider holding the origin is hit at 0; a zero direction is a
        /// point query; a negative distance casts the same length the other way.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            if (distance < 0) { distance = -distance; direction = -direction; }
            bool point = direction.sqrMagnitude < 1e-12f;
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Live())
            {
                if (!InMask(c, layerMask)) continue;
                float t = point ? (c.Distance(origin) <= 0 ? 0 : -1) : March(c, origin, dir, distance);
                if (t >= 0) hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + dir * t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>Sphere tracing along the ray: exact for these convex shapes, to a small tolerance.</summary>
        static float March(Collider2D c, Vector2 origin, Vector2 dir, float max)
        {
            float t = 0;
            for (int i = 0; i < 256; i++)
            {
                float d = c.Distance(origin + dir * t);
                // A hit is taken once the ray is within 1e-3 of the surface, so the reported
                // distance and point can fall short of it by up to that much, and a ray that needs
                // more than 256 steps counts as a miss; Unity reports the surface point itself.
                if (d <= 1e-3f) return t;
                t += d;
                if (t > max) return -1;
            }
            return -1;
        }

        /// <summary>
        /// Only gravity and velocity move bodies here: there is no collision response, no drag and
        /// no OnCollisionEnter2D, so solid colliders pass through each other, unlike Unity's 2D
        /// physics.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.FindAll<Rigidbody2D>().ToArray())
            {
                if (rb.bodyType == RigidbodyType2D.Static || rb.destroyed) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
        }

        static bool Overlaps(Collider2D a, Collider2D b)
        {
            var (amin, amax) = a.Bounds(); var (bmin, bmax) = b.Bounds();
            if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y) return false;
            var ra = a.Round();
            if (ra == null) { ra = b.Round(); (a, b) = (b, a); }
            if (ra == null) return true;
            // a is a segment with a radius: the closest approach of b's distance along it decides.
            var (p, q, r) = ra.Value;
            float lo = 0, hi = 1;
            for (int i = 0; i < 40; i++)
            {
                float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (b.Distance(Vector2.Lerp(p, q, m1)) < b.Distance(Vector2.Lerp(p, q, m2))) hi = m2; else lo = m1;
            }
            return b.Distance(Vector2.Lerp(p, q, (lo + hi) / 2)) <= r;
        }

        /// <summary>OnTriggerEnter2D to both objects when a trigger pair with a rigidbody begins to overlap.</summary>
        internal static void SendTriggers()
        {
            // Sweep along x over boxes computed once a frame, so only neighbours are compared.
            var live = Live().Select(c => (c, box: c.Bounds(), rb: c.attachedRigidbody)).OrderBy(e => e.box.Item1.x).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count && live[j].box.Item1.x <= live[i].box.Item2.x; j++)
                {
                    var (a, _, ra) = live[i];
                    var (b, _, rbb) = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ra == null && rbb == null) continue;
                    if (ra != null && ra == rbb) continue;
                    if (!Overlaps(a, b)) continue;
                    now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                if (a.destroyed || b.destroyed || !a.enabled || !b.enabled) continue;
                Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                if (!b.destroyed && !a.destroyed) Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
            }
            // Only enter messages exist in this stub: a pair still overlapping sends nothing more
            // and a pair that separates just drops out of the set, while Unity also sends
            // OnTriggerStay2D and OnTriggerExit2D.
            touching = now;
        }
    }
}
