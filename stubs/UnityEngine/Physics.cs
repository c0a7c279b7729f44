// Stand-in for Unity's physics (Rigidbody, Collider, BoxCollider, CapsuleCollider, Physics):
// velocities move bodies each fixed step and trigger overlaps send OnTriggerEnter/Stay/Exit.
// No gravity and no collision response; shapes are tested by their world bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate,
        Extrapolate
    }

    public enum CollisionDetectionMode
    {
        Discrete,
        Continuous
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        internal void Move(float dt)
        {
            if (isKinematic || !gameObject.activeInHierarchy)
            {
                return;
            }
            var v = linearVelocity * dt;
            var c = constraints;
            transform.position += new Vector3(
                c.HasFlag(RigidbodyConstraints.FreezePositionX) ? 0 : v.x,
                c.HasFlag(RigidbodyConstraints.FreezePositionY) ? 0 : v.y,
                c.HasFlag(RigidbodyConstraints.FreezePositionZ) ? 0 : v.z);
        }
    }

    public struct Bounds
    {
        public Vector3 min, max;

        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

        /// <summary>Distance along a normalized ray to where it enters, or -1.</summary>
        internal float Enter(Vector3 o, Vector3 d)
        {
            float tMin = 0, tMax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (MathF.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                tMin = MathF.Max(tMin, MathF.Min(t1, t2));
                tMax = MathF.Min(tMax, MathF.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : -1;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }

        protected abstract Vector3 halfSize { get; }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>The world box around the rotated local box.</summary>
        public Bounds bounds
        {
            get
            {
                var h = halfSize;
                var rot = transform.rotation;
                var c = transform.position + rot * center;
                Vector3 ax = rot * new Vector3(h.x, 0, 0), ay = rot * new Vector3(0, h.y, 0), az = rot * new Vector3(0, 0, h.z);
                var e = new Vector3(
                    MathF.Abs(ax.x) + MathF.Abs(ay.x) + MathF.Abs(az.x),
                    MathF.Abs(ax.y) + MathF.Abs(ay.y) + MathF.Abs(az.y),
                    MathF.Abs(ax.z) + MathF.Abs(ay.z) + MathF.Abs(az.z));
                return new Bounds { min = c - e, max = c + e };
            }
        }

        internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
        protected override Vector3 halfSize => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        protected override Vector3 halfSize => new Vector3(radius, MathF.Max(height / 2, radius), radius);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders() =>
            EngineHost.objects.SelectMany(go => go.components.OfType<Collider>()).Where(c => c.live).ToList();

        internal static void Clear() => touching.Clear();

        internal static void Step(float dt)
        {
            foreach (var rb in EngineHost.objects.SelectMany(go => go.components.OfType<Rigidbody>()).ToList())
            {
                rb.Move(dt);
            }
            var all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody || b.attachedRigidbody)
                        && a.attachedRigidbody != b.attachedRigidbody && a.bounds.Intersects(b.bounds))
                    {
                        now.Add((a, b));
                    }
                }
            }
            var before = touching;
            touching = now;
            foreach (var (a, b) in before.Where(p => !now.Contains(p)))
            {
                Tell(a, b, "OnTriggerExit");
            }
            foreach (var p in now)
            {
                Tell(p.Item1, p.Item2, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            }
        }

        private static void Tell(Collider a, Collider b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self.live)
                {
                    foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().Where(mb => mb.onEnabled).ToList())
                    {
                        mb.Send(message, other);
                    }
                }
            }
        }

        private static bool Cast(Bounds start, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            hitInfo = default;
            var dir = direction.normalized;
            var half = (start.max - start.min) / 2;
            var origin = start.min + half;
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && query == QueryTriggerInteraction.Ignore))
                {
                    continue;
                }
                var b = c.bounds;
                // A collider that already holds the start is not hit.
                if (b.Intersects(start))
                {
                    continue;
                }
                var grown = new Bounds { min = b.min - half, max = b.max + half };
                float t = grown.Enter(origin, dir);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(origin, direction, out _, maxDistance, -1, QueryTriggerInteraction.UseGlobal);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Cast(new Bounds { min = origin, max = origin }, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var r = new Vector3(radius, radius, radius);
            var start = new Bounds { min = Vector3.Min(point1, point2) - r, max = Vector3.Max(point1, point2) + r };
            return Cast(start, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }
    }
}
