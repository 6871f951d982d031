// Stand-in for Unity (UnityEngine) physics, plain: box colliders, rigidbodies moved by their velocity
// and gravity, trigger messages and ray casts. No collision response. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box in world space (centre and size scaled by the transform).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        /// <summary>
        /// Only position and lossyScale shape the box, so a rotated object keeps an axis-aligned
        /// box, unlike Unity, where the BoxCollider turns with its transform.
        /// </summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size);
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            return (c - s, c + s);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (BoxCollider b in PhysicsWorld.Boxes())
            {
                var (min, max) = b.Bounds();
                // Starting t0 at 0 makes a ray hit a box that contains its origin, unlike Unity,
                // which does not detect a collider the ray starts inside.
                float t0 = 0, t1 = float.MaxValue;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                    float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
                    float a = (lo - o) / d, c = (hi - o) / d;
                    if (a > c) (a, c) = (c, a);
                    t0 = Math.Max(t0, a); t1 = Math.Min(t1, c);
                    if (t0 > t1) miss = true;
                }
                if (!miss && t0 < best) { best = t0; hit = new RaycastHit { collider = b, point = ray.GetPoint(t0) }; }
            }
            return hit.collider != null;
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    static class PhysicsWorld
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<BoxCollider> Boxes() =>
            Engine.Objects.SelectMany(g => g.GetComponents()).OfType<BoxCollider>().Where(b => b.enabled).ToList();

        /// <summary>Whether box b, moved by d against box a in this frame, met a anywhere along the way.</summary>
        static bool Overlap(BoxCollider a, BoxCollider b, Vector3 d)
        {
            var (amin, amax) = a.Bounds(); var (bmin, bmax) = b.Bounds();
            float s0 = 0, s1 = 1;
            for (int i = 0; i < 3; i++)
            {
                // At s (0 = the frame's start, 1 = now) b is moved by (s - 1) d: they overlap where s d lies in [lo, hi].
                float lo = amin[i] - bmax[i] + d[i], hi = amax[i] - bmin[i] + d[i];
                if (Math.Abs(d[i]) < 1e-8f) { if (lo > 0 || hi < 0) return false; continue; }
                float a0 = lo / d[i], a1 = hi / d[i];
                s0 = Math.Max(s0, Math.Min(a0, a1)); s1 = Math.Min(s1, Math.Max(a0, a1));
                if (s0 > s1) return false;
            }
            return true;
        }

        internal static void Step(float dt)
        {
            var moved = new Dictionary<GameObject, Vector3>();
            foreach (Rigidbody r in Engine.Objects.SelectMany(g => g.GetComponents()).OfType<Rigidbody>().ToList())
                if (!r.isKinematic)
                {
                    if (r.useGravity) r.velocity += Physics.gravity * dt;
                    r.transform.position += moved[r.gameObject] = r.velocity * dt;
                }
            Vector3 Moved(Collider c) => moved.TryGetValue(c.gameObject, out Vector3 d) ? d : Vector3.zero;
            var boxes = Boxes().ToList();
            var now = new HashSet<(Collider, Collider)>();
            // A body that moved is tested along the way it went, so a fast one can't step through a trigger.
            foreach (BoxCollider t in boxes.Where(b => b.isTrigger))
                foreach (BoxCollider o in boxes)
                    if (o != t && o.gameObject != t.gameObject && Overlap(t, o, Moved(o) - Moved(t))) now.Add((t, o));
            // Trigger messages go out here with no Rigidbody on either box, unlike Unity, which
            // needs one on at least one of the pair.
            foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) if (p.Item1 != null && p.Item2 != null) Send(p, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider trigger, Collider other) p, string method)
        {
            Deliver(p.trigger.gameObject, method, p.other);
            Deliver(p.other.gameObject, method, p.trigger);
        }

        static void Deliver(GameObject g, string method, Collider arg)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.GetComponents().OfType<MonoBehaviour>().ToList())
            {
                MethodInfo mi = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Collider) }, null);
                // Disabled scripts get no trigger message here, unlike Unity, which sends trigger
                // messages to disabled MonoBehaviours too.
                if (mi != null && m.enabled) Engine.Invoke(m, mi, new object[] { arg });
            }
        }
    }
}
