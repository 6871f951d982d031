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

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            var (amin, amax) = a.Bounds(); var (bmin, bmax) = b.Bounds();
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody r in Engine.Objects.SelectMany(g => g.GetComponents()).OfType<Rigidbody>().ToList())
                if (!r.isKinematic)
                {
                    if (r.useGravity) r.velocity += Physics.gravity * dt;
                    r.transform.position += r.velocity * dt;
                }
            var boxes = Boxes().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider t in boxes.Where(b => b.isTrigger))
                foreach (BoxCollider o in boxes)
                    if (o != t && o.gameObject != t.gameObject && Overlap(t, o)) now.Add((t, o));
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
                if (mi != null && m.enabled) Engine.Invoke(m, mi, new object[] { arg });
            }
        }
    }
}
