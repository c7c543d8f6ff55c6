// Stand-in for DOTween (no Unity here): tweens kept in one list and advanced every frame by a hidden runner on "[DOTween]".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // The runner DOTween creates on first use; Update advances every tween.
    public sealed class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Only Update drives tweens in this stub. DOTween also offers late, fixed and manual
        /// updates and a global DOTween.timeScale, and none of these is applied here.
        /// </summary>
        void Update() { DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime); }

        void OnDestroy() { DOTween.RunnerDestroyed(this); }
    }
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// This stub's Ease starts at Linear and has few members, while DOTween's starts with Unset and
    /// lists many more, so the numeric values of the names differ. OutQuad is the default, as in
    /// DOTween, and is the fallback curve in Evaluate.
    /// </summary>
    public enum Ease { Linear, InSine, InOutSine, OutQuad, InQuart, OutQuart, InQuint, OutQuint, OutBack }

    public abstract class Tween
    {
        public float timeScale = 1f;
        public object id;
        public TweenCallback onComplete;

        internal object target;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, paused, killed, started, speedBased;
        internal float duration, elapsed;
        internal Action startup;
        internal Action<float> apply;
        internal Func<float> pathLength;

        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                startup?.Invoke();
                if (speedBased) duration = duration > 0f ? pathLength() / duration : 0f;
            }
            elapsed += dt;
            bool done = elapsed >= duration;
            float t = done ? 1f : elapsed / duration;
            apply(EaseManager.Evaluate(ease, t));
            if (done) Complete();
        }

        internal void Complete()
        {
            killed = true;
            var cb = onComplete;
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener() { }
    }

    internal static class EaseManager
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return -(t * t * t * t - 1f);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
                case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                default: return -t * (t - 2f);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, duration, getter, v => setter(v), s => endValue, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(null, duration, getter, v => setter(v), s => endValue, (a, b, t) => a + (b - a) * t);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || !(targetOrId.Equals(t.id) || targetOrId.Equals(t.target))) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        // A value tween: the start is read from the getter when the tween starts up, the end derived from it.
        internal static Tweener Make<T>(object target, float duration, DOGetter<T> getter, Action<T> setter, Func<T, T> end, Func<T, T, float, T> lerp)
        {
            T a = default(T), b = default(T);
            return Add(new Tweener { target = target, duration = duration, startup = () => { a = getter(); b = end(a); }, apply = t => setter(lerp(a, b, t)) });
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.paused) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.killed = true; continue; }
                try { t.Advance((t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * t.timeScale); }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogWarning("DOTween: a tween was killed because its target or setter failed: " + e.Message);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void RunnerDestroyed(DOTweenComponent c)
        {
            if (c != runner) return;
            tweens.Clear();
            runner = null;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (!complete) { t.killed = true; return; }
            if (!t.started) { t.started = true; t.startup?.Invoke(); }
            t.apply(1f);
            t.Complete();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
