// Stand-in for DOTween (DG.Tweening): tweens that start by themselves and advance once a frame after Update.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    /// <summary>
    /// Only three eases exist here; DOTween's Ease enum has many more, such as InOutSine and
    /// OutBounce.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, paused, started, killed;
        internal TweenCallback onComplete;
        internal Action begin;          // reads the start value (after the delay)
        internal Action<float> apply;   // sets the value for an eased position 0..1
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        internal static void Reset() => tweens.Clear();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, k) => a + (b - a) * k);

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var t = new Tweener { target = target, duration = duration };
            t.begin = () => { T start = get(); t.apply = k => set(lerp(start, end, k)); };
            Hook();
            tweens.Add(t);
            return t;
        }

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (var t in tweens) if (!t.killed && ReferenceEquals(t.target, target)) { t.killed = true; n++; }
            return n;
        }

        static void Hook()
        {
            Engine.AfterUpdate -= Update;
            Engine.AfterUpdate += Update;
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.paused) continue;
                if (t.target is Object o && o == null) { t.killed = true; continue; }
                try { Step(t, t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { t.killed = true; Engine.Report(t.target as Object, "DOTween", e); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        static void Step(Tween t, float dt)
        {
            if (dt <= 0) return;
            if (t.delay > 0) { t.delay -= dt; if (t.delay > 0) return; dt = -t.delay; t.delay = 0; }
            if (!t.started) { t.started = true; t.begin(); }
            t.elapsed += dt;
            while (true)
            {
                bool back = t.loopType == LoopType.Yoyo && t.loopsDone % 2 == 1;
                if (t.elapsed < t.duration)
                {
                    float x = t.elapsed / t.duration;
                    t.apply(Evaluate(t.ease, back ? 1 - x : x));
                    return;
                }
                t.apply(back ? 0 : 1);
                t.loopsDone++;
                if (t.loops >= 0 && t.loopsDone >= t.loops) { t.killed = true; t.onComplete?.Invoke(); return; }
                t.elapsed = t.duration > 0 ? t.elapsed - t.duration : 0;
                if (t.duration <= 0) return;
            }
        }

        static float Evaluate(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.OutBack: { const float s = 1.70158f; x -= 1; return x * x * ((s + 1) * x + s) + 1; }
                default: return -x * (x - 2);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.paused = false; return t; }
        public static void Kill(this Tween t) => t.killed = true;
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => Vector3.LerpUnclamped(a, b, k);
        static float Lerp(float a, float b, float k) => a + (b - a) * k;

        /// <summary>
        /// The snapping argument is ignored here, so positions stay fractional; in DOTween, passing
        /// true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp);
        /// <summary>
        /// As above, snapping is ignored here, while DOTween rounds the Y value to a whole number
        /// when it is true.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Make(target, () => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, Lerp);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) =>
            DOTween.Make(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, Lerp);
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            DOTween.Make(target, () => target.color, v => target.color = v, endValue, duration, Color.LerpUnclamped);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, Lerp);
        public static Tweener DOFade(this TextMeshProUGUI target, float endValue, float duration) =>
            DOTween.Make(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration, Lerp);
        /// <summary>
        /// The complete argument is ignored here, so the tweens stop where they are; in DOTween,
        /// passing true first jumps them to their end values and runs their callbacks.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
