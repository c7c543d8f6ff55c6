// Stand-in for Simple Waypoint System (no Unity here): a PathManager's child waypoints walked by splineMove at its speed.
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    // The waypoints are this object's children, in order.
    public class PathManager : MonoBehaviour
    {
        internal Vector3[] GetPathPoints()
        {
            var pts = new Vector3[transform.childCount];
            for (int i = 0; i < pts.Length; i++) pts[i] = transform.GetChild(i).position;
            return pts;
        }
    }

    // Walks a curved (Catmull-Rom) path through the waypoints' positions taken at StartMove, starting on the
    // first one, at `speed` units per second (linear ease); fires movementEnd on the last one and stops.
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5f;
        public PathMode pathMode = PathMode.Full3D;
        public AxisConstraint lockRotation = AxisConstraint.None;
        public UnityEvent movementEnd = new UnityEvent();

        Path path;
        float length, travelled;
        bool paused;

        public void StartMove()
        {
            if (pathContainer == null) { Debug.LogWarning(name + " has no path container"); return; }
            var pts = pathContainer.GetPathPoints();
            if (pts.Length == 0) { Debug.LogWarning(pathContainer.name + " has no waypoints"); return; }
            path = new Path(PathType.CatmullRom, pts);
            length = path.Length();
            travelled = 0f;
            paused = false;
            transform.position = pts[0];
        }

        // The game only pauses for no set time: paused until Resume.
        public void Pause(float seconds) { if (path != null) paused = true; }

        public void Resume() { paused = false; }

        public bool IsPaused() { return path != null && paused; }

        public void Stop()
        {
            path = null;
            paused = false;
        }

        public void ChangeSpeed(float value) { speed = value; }

        void Update()
        {
            if (path == null || paused) return;
            travelled += speed * Time.deltaTime;
            bool end = travelled >= length;
            Vector3 from = transform.position, to = path.Point(length > 0f ? travelled / length : 1f);
            transform.position = to;
            if (pathMode != PathMode.Ignore && (to - from).sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(to - from);
            if (!end) return;
            path = null;
            movementEnd.Invoke();
        }
    }
}
