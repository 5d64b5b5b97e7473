// Stand-in for DOTween (DG.Tweening): tweens, their settings/controls, DOTween, DOVirtual; driven by UnityEngine.Engine.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }
    public enum RotateMode { Fast, LocalAxisAdd }
    public enum AxisConstraint { None = 0 }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onKill;
        internal TweenCallback onStepComplete; // fired at the end of each loop (DOVirtual.DelayedCall)
        internal object target;
        internal float duration, delay, elapsed; // elapsed counts the delay too
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, loopsDone;
        internal bool independentUpdate, active = true, playing = true, started, completed;
        internal Action startup;       // captures the start values (after the delay)
        internal Action<float> apply;  // sets the value for an eased position 0..1

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            DOTween.tweens.Add(this);
        }

        internal void Advance(float dt)
        {
            if (!playing || completed) return;
            elapsed += dt;
            if (elapsed < delay) return;
            if (!Apply(0f, false)) return;
            float pos = elapsed - delay;
            if (duration <= 0f || (loops >= 0 && pos >= duration * loops - 1e-5f)) { Finish(); return; }
            int n = (int)(pos / duration);
            while (loopsDone < n) { loopsDone++; DOTween.Fire(onStepComplete); if (!active) return; }
            Apply(EaseManager.Evaluate(ease, (pos - n * duration) / duration), true);
        }

        // Jumps to the end: end values, loop/complete callbacks, then autokill.
        internal void Finish()
        {
            if (!Apply(1f, true)) return;
            completed = true;
            playing = false;
            int total = loops < 0 ? loopsDone + 1 : loops;
            while (loopsDone < total) { loopsDone++; DOTween.Fire(onStepComplete); }
            DOTween.Fire(onComplete);
            DoKill();
        }

        // Safe mode: a failing getter/setter kills the tween with a warning.
        internal bool Apply(float p, bool set)
        {
            try
            {
                if (!started) { started = true; startup?.Invoke(); }
                if (set) apply?.Invoke(p);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween safe mode: tween killed after an error: " + e.Message);
                Engine.Exceptions.Add(e);
                DoKill();
                return false;
            }
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            playing = false;
            DOTween.tweens.Remove(this);
            DOTween.Fire(onKill);
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration) : base(target, duration) { }
    }

    public sealed class Sequence : Tween
    {
        internal Sequence() : base(null, 0f) { }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Make(null, getter, setter, endValue, duration, Lerp);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => Make(null, getter, setter, endValue, duration, Lerp);

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && targetOrId != null && Equals(t.target, targetOrId)) { t.Kill(complete); n++; }
            return n;
        }

        /// <summary>
        /// The body is empty in this stub, so the capacities are ignored; DOTween itself grows its
        /// tween pools to these sizes.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T from = default;
            var t = new Tweener(target, duration);
            t.startup = () => from = getter();
            t.apply = p => setter(lerp(from, endValue, p));
            return t;
        }

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float p) => a + (b - a) * p;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
        internal static Color Lerp(Color a, Color b, float p)
            => new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));

        // Safe mode: a failing callback is logged and the tween goes on.
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween safe mode: error in a tween callback: " + e); Engine.Exceptions.Add(e); }
        }

        // One frame: called by Engine after LateUpdate.
        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.DoKill(); continue; } // target destroyed
                t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }

        internal static void Clear()
        {
            foreach (var t in tweens) { t.active = false; t.playing = false; }
            tweens.Clear();
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Tweener(null, delay) { onStepComplete = callback, independentUpdate = ignoreTimeScale, ease = Ease.Linear };
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete();
            t.DoKill();
        }

        public static void Complete(this Tween t)
        {
            if (t != null && t.active && !t.completed) t.Finish();
        }


        // Back to the start values and plays again (a killed tween cannot restart).
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active) return;
            t.elapsed = includeDelay ? 0f : t.delay;
            t.loopsDone = 0;
            t.completed = false;
            t.playing = true;
            if (t.started) t.Apply(0f, true);
        }
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Here tweens advance once a frame, after LateUpdate. DOTween's default update type runs
        /// them during Update instead.
        /// </summary>
        static partial void UpdateTweens() => DG.Tweening.DOTween.Update();
        static partial void ResetTweens() => DG.Tweening.DOTween.Clear();
    }
}
