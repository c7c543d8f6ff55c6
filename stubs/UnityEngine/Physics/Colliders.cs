// Stand-in for UnityEngine's colliders and Rigidbody (no Unity here): world bounds from shape, transform position, rotation and scale; rigidbodies drift under gravity and forces.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static readonly List<Collider> all = new List<Collider>();
        static int next;
        internal readonly int m_Serial;

        public Collider() { m_Serial = ++next; all.Add(this); }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => WorldBounds();

        internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
        internal bool Usable => this != null && enabled && gameObject != null && gameObject.m_Live && gameObject.activeInHierarchy;
        internal bool HasDynamicBody { get { var rb = GetComponentInParent<Rigidbody>(); return rb != null && !rb.isKinematic; } }

        // Enabled colliders on active scene objects (not prefab templates); destroyed ones are forgotten.
        internal static IEnumerable<Collider> Live()
        {
            all.RemoveAll(c => c == null);
            foreach (var c in all.ToArray())
                if (c.Usable) yield return c;
        }

        // The world-axis box around a local box (center, size) moved by the transform.
        internal static Bounds BoxToWorld(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 pos = t.position, scale = t.lossyScale;
            Quaternion rot = t.rotation;
            Vector3 min = Vector3.positiveInfinity, max = Vector3.negativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 w = pos + rot * Vector3.Scale(scale, center + Vector3.Scale(corner, size));
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() => BoxToWorld(transform, center, size);
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.position, new Vector3(r, r, r) * 2);
        }
    }

    // The mesh is only its local box: empty, as nothing here sets one.
    public class MeshCollider : Collider { }

    // Nothing here makes one: the class is only what the game looks up.
    public class CharacterController : Collider { }

    public class Rigidbody : Component
    {
        static readonly List<Rigidbody> all = new List<Rigidbody>();
        internal Vector3 m_Velocity;

        public Rigidbody() { all.Add(this); }

        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }

        // ForceMode.Force over one fixed step; radius 0 applies the whole force at any distance.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            if (isKinematic) return;
            Vector3 from = explosionPosition - new Vector3(0, upwardsModifier, 0);
            Vector3 d = transform.position - from;
            float dist = d.magnitude;
            float falloff = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
            if (falloff <= 0) return;
            Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
            m_Velocity += dir * (explosionForce * falloff / Mathf.Max(mass, 1e-7f) * Time.fixedDeltaTime);
        }

        internal void Integrate(Vector3 gravity, float step)
        {
            if (isKinematic) return;
            m_Velocity += gravity * step;
            transform.position += m_Velocity * step;
        }

        internal static IEnumerable<Rigidbody> Live()
        {
            all.RemoveAll(r => r == null);
            foreach (var r in all.ToArray())
                if (r.gameObject != null && r.gameObject.m_Live && r.gameObject.activeInHierarchy) yield return r;
        }
    }
}
