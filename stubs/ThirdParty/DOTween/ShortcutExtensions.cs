// Stand-in for DOTween's Transform shortcuts (no Unity here): the moves, scales, rotations, shakes and paths the game starts.
using System;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.localRotation, q => target.localRotation = q, s => endValue, Quaternion.SlerpUnclamped);
        }

        /// <summary>
        /// This stub ignores vibrato and randomness, unlike DOTween, which uses vibrato to set how
        /// many shakes happen and randomness to vary their direction.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, duration, new Vector3(strength, strength, strength), fadeOut,
                () => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v);
        }

        /// <summary>
        /// As in DOShakePosition, this stub ignores vibrato and randomness, which DOTween uses for
        /// the number of shakes and how much their direction varies.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, duration, strength, fadeOut,
                () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v));
        }

        /// <summary>
        /// This stub ignores pathMode, resolution and gizmoColor, and Path samples each segment in
        /// a fixed ten steps, whereas DOTween uses resolution to sample curved paths and gizmoColor
        /// to draw the path's gizmo in the editor.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Path p = null;
            var t = new Tweener { target = target, duration = duration };
            t.startup = () =>
            {
                var wps = new Vector3[path.Length + 1];
                wps[0] = target.position;
                Array.Copy(path, 0, wps, 1, path.Length);
                p = new Path(pathType, wps);
            };
            t.apply = k => target.position = p.Point(k);
            return DOTween.Add(t);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        static Tweener V3(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snapping)
        {
            return DOTween.Make(target, duration, () => get(), v => set(snapping ? Snap(v) : v), s => end, (a, b, k) => a + (b - a) * k);
        }

        static Tweener Axis(Transform target, float duration, Func<float> get, Action<float> set, float end, bool snapping)
        {
            return DOTween.Make(target, duration, () => get(), v => set(snapping ? Mathf.Round(v) : v), s => end, (a, b, k) => a + (b - a) * k);
        }

        static Vector3 Snap(Vector3 v) => new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));

        // A plain shake: every frame a random offset within the strength (with fadeOut, weaker towards the end), back at the start when done.
        static Tweener Shake(Transform target, float duration, Vector3 strength, bool fadeOut, Func<Vector3> get, Action<Vector3> set)
        {
            return DOTween.Make(target, duration, () => get(), set, s => s, (a, b, k) => k >= 1f ? a
                : a + Vector3.Scale(strength, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (fadeOut ? 1f - k : 1f));
        }
    }
}
