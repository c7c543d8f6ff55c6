// Stand-in for DOTween Pro's DOTweenPath (no Unity here): a paused, linear path through the object's child waypoints.
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
    // The waypoints are the children's offsets at Awake (in this object's frame, as a local/relative path), so the
    // path moves with wherever the object is placed before its tween is built. The tween is built on first use,
    // starts paused (DOPlay plays it) and moves localPosition; with isSpeedBased, duration is units per second.
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1f;
        public bool isSpeedBased;
        public Path path;

        Vector3[] offsets = new Vector3[0];
        Tween tween;

        void Awake()
        {
            offsets = new Vector3[transform.childCount];
            for (int i = 0; i < offsets.Length; i++) offsets[i] = transform.GetChild(i).localPosition;
        }

        public Tween GetTween()
        {
            Build();
            return tween.killed ? null : tween;
        }

        public void DOPlay()
        {
            Build();
            tween.paused = false;
        }

        public void DOPause()
        {
            if (tween != null) tween.paused = true;
        }

        void Build()
        {
            if (tween != null) return;
            var wps = new Vector3[offsets.Length + 1];
            wps[0] = transform.localPosition;
            for (int i = 0; i < offsets.Length; i++)
                wps[i + 1] = transform.localPosition + transform.localRotation * Vector3.Scale(transform.localScale, offsets[i]);
            path = new Path(PathType.Linear, wps);
            tween = DOTween.Add(new Tweener
            {
                target = transform, duration = duration, ease = Ease.Linear, paused = true, speedBased = isSpeedBased,
                pathLength = path.Length, apply = k => transform.localPosition = path.Point(k),
            });
        }
    }
}
