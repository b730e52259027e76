// Stands in for DOTween's tween objects (Tween, Tweener, TweenerCore, TweenCallback, SetEase/SetDelay/OnComplete)
// and their run in the frame loop; the HOTween stand-in runs its tweens here too.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// No public methods are offered on tweens here. Calls DOTween makes on a tween, such as Kill,
    /// Pause, Complete or SetLoops, do not exist.
    /// </summary>
    public class Tween
    {
        internal object target;
        internal bool hot, killed, started, yoyo;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal Action onStart, setup, onComplete;
        internal Action<float> apply;

        // Starts when the delay is over (setup reads the start values then); true once finished.
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started) { started = true; onStart?.Invoke(); setup?.Invoke(); }
            float t = elapsed - delay;
            bool done = duration <= 0 || loops > 0 && t >= duration * loops;
            int n = done ? Math.Max(loops, 1) - 1 : (int)(t / duration);
            float p = done ? 1 : t / duration - n;
            if (yoyo && n % 2 == 1) p = 1 - p;
            apply?.Invoke(Eases.Evaluate(ease, p));
            return done;
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action.Invoke; return t; }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Start<T>(this T t, object target, float duration, Action setup, Action<float> apply) where T : Tween
        {
            t.target = target; t.duration = duration; t.setup = setup; t.apply = apply;
            tweens.Add(t);
            return t;
        }

        // DOKill and HOTween.Kill each kill only their own library's tweens, without completing them.
        internal static void Kill(object target, bool hot)
        {
            foreach (var t in tweens) if (t.target == target && t.hot == hot) t.killed = true;
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                try
                {
                    // A destroyed target ends its tweens quietly.
                    bool gone = t.target is UnityEngine.Object o && o == null;
                    if (!gone && !t.Step(UnityEngine.Time.deltaTime)) continue;
                    Drop(t);
                    if (!gone) t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Drop(t);
                    UnityEngine.Engine.Report(e is System.Reflection.TargetInvocationException r ? r.InnerException : e);
                }
            }
        }

        static void Drop(Tween t) { t.killed = true; tweens.Remove(t); }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}
