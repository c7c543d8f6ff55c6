// Stand-in for the A* Pathfinding Project (no Unity here): AIPath walks straight to its destination; the rest is plain.
using UnityEngine;

namespace Pathfinding
{
    public interface IAstarAI
    {
        bool canMove { get; set; }
    }

    // Moves in the XZ plane straight toward destination at maxSpeed each Update while canMove, turning toward
    // its heading at rotationSpeed degrees per second. No graph is searched.
    public class AIPath : MonoBehaviour, IAstarAI
    {
        public float maxSpeed = 5f;
        public float rotationSpeed = 360f;
        public float endReachedDistance = 0.2f;
        public float repathRate = 0.5f;
        public bool canMove = true;

        bool IAstarAI.canMove { get => canMove; set => canMove = value; }

        public Vector3 destination { get; set; } = Vector3.positiveInfinity;

        public float remainingDistance => HasDestination ? Flat(destination - transform.position).magnitude : float.PositiveInfinity;

        public bool reachedDestination => HasDestination && remainingDistance <= endReachedDistance;

        bool HasDestination => !float.IsInfinity(destination.x);

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        void Update()
        {
            if (!canMove || !HasDestination) return;
            Vector3 dir = Flat(destination - transform.position);
            float dist = dir.magnitude;
            if (dist < 1e-4f) return;
            transform.position += dir / dist * Mathf.Min(maxSpeed * Time.deltaTime, dist);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), rotationSpeed * Time.deltaTime);
        }
    }

    public class Path
    {
        public bool error;
    }

    // No path is ever searched, so there is no current path.
    public class Seeker : MonoBehaviour
    {
        public Path GetCurrentPath() { return null; }
    }

    public class NavmeshCut : MonoBehaviour { }

    public class RaycastModifier : MonoBehaviour
    {
        public enum Quality { Low, Medium, High, Highest }

        public Quality quality = Quality.Medium;
        public bool useRaycasting = true;
        public bool useGraphRaycasting;
    }
}

namespace Pathfinding.RVO
{
    public class Simulator
    {
        public float symmetryBreakingBias = 0.1f;
    }

    public class RVOSimulator : MonoBehaviour
    {
        readonly Simulator simulator = new Simulator();

        public Simulator GetSimulator() { return simulator; }
    }

    public class RVOController : MonoBehaviour { }
}
