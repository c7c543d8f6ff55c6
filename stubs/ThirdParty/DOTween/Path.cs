// Stand-in for DOTween's path plugin (no Unity here): linear or Catmull-Rom paths walked at constant speed.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only Linear and CatmullRom; DOTween's PathType also has CubicBezier.
    /// </summary>
    public enum PathType { Linear, CatmullRom }

    /// <summary>
    /// DOTween's PathMode also has TopDown2D and Sidescroller2D.
    /// </summary>
    public enum PathMode { Ignore, Full3D }

    /// <summary>
    /// Only None and Z exist in this stub, while DOTween's AxisConstraint is a flags enum that also
    /// has X, Y and W.
    /// </summary>
    public enum AxisConstraint { None, Z }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        const int Resolution = 10;

        public Vector3[] wps;
        readonly PathType type;

        internal Path(PathType type, Vector3[] wps)
        {
            this.type = type;
            this.wps = wps;
        }

        internal float Length()
        {
            float len = 0f;
            for (int i = 0; i + 1 < wps.Length; i++) len += SegmentLength(i);
            return len;
        }

        // The point at the given fraction (0..1) of the path's length.
        internal Vector3 Point(float perc)
        {
            if (wps.Length == 0) return Vector3.zero;
            if (wps.Length == 1) return wps[0];
            float dist = Mathf.Clamp01(perc) * Length();
            for (int i = 0; i + 1 < wps.Length; i++)
            {
                float seg = SegmentLength(i);
                if (dist <= seg || i + 2 == wps.Length) return SegmentPoint(i, seg > 0f ? Mathf.Clamp01(dist / seg) : 1f);
                dist -= seg;
            }
            return wps[wps.Length - 1];
        }

        float SegmentLength(int i)
        {
            float len = 0f;
            Vector3 prev = wps[i];
            for (int s = 1; s <= Resolution; s++)
            {
                Vector3 p = SegmentPoint(i, s / (float)Resolution);
                len += Vector3.Distance(prev, p);
                prev = p;
            }
            return len;
        }

        Vector3 SegmentPoint(int i, float t)
        {
            Vector3 p1 = wps[i], p2 = wps[i + 1];
            if (type == PathType.Linear) return p1 + (p2 - p1) * t;
            Vector3 p0 = i > 0 ? wps[i - 1] : p1 + (p1 - p2);
            Vector3 p3 = i + 2 < wps.Length ? wps[i + 2] : p2 + (p2 - p1);
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }
}
