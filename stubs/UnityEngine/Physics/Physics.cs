// Stand-in for UnityEngine.Physics (no Unity here): ray and sphere casts against collider bounds, and the per-step trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Collider collider => m_Collider;
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        public Vector3 point => m_Point;
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];
        public Collider collider => m_Collider;
        public ContactPoint[] contacts => m_Contacts;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        // Pairs touching after the last step; the value tells whether it is a trigger pair.
        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
        static readonly Dictionary<(Type, string), MethodInfo> handlers = new Dictionary<(Type, string), MethodInfo>();

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => Cast(ray.origin, 0, ray.direction, maxDistance);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => Cast(origin, 0, direction, maxDistance);
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) => Cast(origin, radius, direction, maxDistance);

        // A ray starting inside a collider does not hit it; a sphere cast reports colliders it starts in
        // at distance 0 and point zero, as Unity does.
        static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            // Each collider is tested as its world-axis bounds box, so a sphere or rotated box is
            // hit where its box is, and the point is where the box is entered. Unity tests the
            // collider's real shape and reports the surface point.
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits.ToArray();
            foreach (var c in Collider.Live())
            {
                Bounds b = c.bounds, grown = b;
                grown.extents += new Vector3(radius, radius, radius);
                if (!Slab(grown, origin, dir, out float enter, out float exit) || exit < 0 || enter > maxDistance) continue;
                if (enter < 0)
                {
                    if (radius <= 0) continue;
                    hits.Add(new RaycastHit { m_Collider = c, point = Vector3.zero, distance = 0 });
                    continue;
                }
                Vector3 center = origin + dir * enter;
                hits.Add(new RaycastHit { m_Collider = c, point = radius > 0 ? b.ClosestPoint(center) : center, distance = enter });
            }
            // Hits are sorted nearest first here, while Unity's RaycastAll and SphereCastAll
            // return hits in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Slab(Bounds b, Vector3 o, Vector3 d, out float enter, out float exit)
        {
            enter = float.NegativeInfinity; exit = float.PositiveInfinity;
            Vector3 min = b.min, max = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                enter = Math.Max(enter, t1);
                exit = Math.Min(exit, t2);
                if (enter > exit) return false;
            }
            return true;
        }

        // Called by the frame loop after each FixedUpdate: moves free rigidbodies, then sends
        // OnTriggerEnter/Stay/Exit and OnCollisionEnter/Stay/Exit for pairs of overlapping colliders.
        public static void Simulate(float step)
        {
            // Bodies only fall and drift. No contact pushes them apart or stops them, unlike
            // Unity's solver, so overlapping bodies pass through each other.
            foreach (var rb in Rigidbody.Live())
                rb.Integrate(gravity, step);

            var live = new List<Collider>(Collider.Live());
            var boxes = new Bounds[live.Count];
            for (int i = 0; i < live.Count; i++) boxes[i] = live[i].bounds;
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !boxes[i].Intersects(boxes[j])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !a.HasDynamicBody && !b.HasDynamicBody) continue;
                    var key = a.m_Serial < b.m_Serial ? (a, b) : (b, a);
                    now[key] = trigger;
                }

            var events = new List<(Collider, Collider, bool, string)>();
            foreach (var p in now)
                events.Add((p.Key.Item1, p.Key.Item2, p.Value, touching.TryGetValue(p.Key, out bool was) && was == p.Value ? "Stay" : "Enter"));
            foreach (var p in touching)
                if (!now.ContainsKey(p.Key) && p.Key.Item1.Usable && p.Key.Item2.Usable)
                    events.Add((p.Key.Item1, p.Key.Item2, p.Value, "Exit"));
            touching.Clear();
            foreach (var p in now) touching[p.Key] = p.Value;

            foreach (var (a, b, trigger, phase) in events)
            {
                if (trigger)
                {
                    Send(a, "OnTrigger" + phase, b);
                    Send(b, "OnTrigger" + phase, a);
                }
                else
                {
                    // There is one contact, at the middle of the two boxes' overlap, while Unity
                    // reports the actual contact points between the shapes.
                    Vector3 point = Overlap(a.bounds, b.bounds);
                    Send(a, "OnCollision" + phase, MakeCollision(b, point));
                    Send(b, "OnCollision" + phase, MakeCollision(a, point));
                }
            }
        }

        static Collision MakeCollision(Collider other, Vector3 point) =>
            new Collision { m_Collider = other, m_Contacts = new[] { new ContactPoint { m_Point = point } } };

        static Vector3 Overlap(Bounds a, Bounds b) => (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f;

        // Physics messages reach every MonoBehaviour of the collider's object, disabled ones too.
        static void Send(Collider target, string message, object arg)
        {
            if (target == null || target.gameObject == null) return;
            foreach (var mb in target.gameObject.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = Handler(mb.GetType(), message, arg.GetType());
                if (m == null) continue;
                try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        static MethodInfo Handler(Type type, string name, Type argType)
        {
            if (handlers.TryGetValue((type, name), out var found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && best == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)) { best = m; break; }
                    if (ps.Length == 0) best = m;
                }
            return handlers[(type, name)] = best;
        }
    }
}
