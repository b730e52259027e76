// Stands in for HOTween (HOTween.To/Shake/Kill, TweenParms, EaseType, LoopType, TweenEvent, TweenDelegate);
// its tweens run in the DOTween stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;
using DG.Tweening;

namespace Holoville.HOTween
{
    /// <summary>
    /// Only some HOTween ease types exist here; elastic and expo ones, among others, are absent.
    /// LoopType also lacks HOTween's YoyoInverse and Incremental.
    /// </summary>
    public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic, EaseOutQuint, EaseInBack, EaseOutBack, EaseOutBounce }

    public enum LoopType { Restart, Yoyo }

    public class TweenEvent
    {
        public object[] parms;
    }

    public static class HOTween
    {
        /// <summary>
        /// Returns nothing here, so callers get no tween to hold. HOTween.To returns the Tweener it
        /// creates.
        /// </summary>
        public static void To(object target, float duration, TweenParms parms) { parms.Run(target, duration, 0f, 0f); }

        // The props start at the given values and spring back to where they were, an elastic swing of the given period.
        public static void Shake(object target, float duration, TweenParms parms, float amplitude, float period)
        {
            parms.Run(target, duration, amplitude, period);
        }

        public static void Kill(object target) { TweenManager.Kill(target, true); }
    }

    public class TweenParms
    {
        readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
        DG.Tweening.Ease ease = DG.Tweening.Ease.OutQuad;
        float delay;
        int loops = 1;
        bool yoyo, speedBased;
        Action onStart, onComplete;

        public TweenParms Prop(string name, object value, bool relative = false) { props.Add((name, value, relative)); return this; }
        public TweenParms Delay(float d) { delay = d; return this; }
        public TweenParms Ease(EaseType e) { ease = Enum.Parse<DG.Tweening.Ease>(e.ToString().Replace("Ease", "")); return this; }
        public TweenParms Loops(int n, LoopType type = LoopType.Restart) { loops = n; yoyo = type == LoopType.Yoyo; return this; }
        // The duration given to To is then a speed in units per second.
        public TweenParms SpeedBased() { speedBased = true; return this; }
        public TweenParms OnStart(TweenDelegate.TweenCallbackWParms f, params object[] parms) { onStart = () => f(new TweenEvent { parms = parms }); return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = () => f(); return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms f, params object[] parms) { onComplete = () => f(new TweenEvent { parms = parms }); return this; }
        public TweenParms OnComplete(GameObject target, string method, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            onComplete = () => target.SendMessage(method, value, options);
            return this;
        }

        // Each prop is read and set by name; a Quaternion prop takes its value as Euler angles.
        internal void Run(object target, float duration, float amplitude, float period)
        {
            if (target == null) return;
            var sets = new List<Action<float>>();
            var tw = new Tween { hot = true, ease = period > 0f ? DG.Tweening.Ease.Linear : ease, delay = delay, loops = loops, yoyo = yoyo, onStart = onStart, onComplete = onComplete };
            tw.Start(target, duration, () =>
            {
                foreach (var (name, value, relative) in props)
                {
                    // Only properties of type Vector3 or Quaternion can be tweened here. A field
                    // name or another value type fails when the tween starts. HOTween also tweens
                    // fields and types such as float or Color.
                    var pi = target.GetType().GetProperty(name);
                    bool q = pi.PropertyType == typeof(Quaternion);
                    Vector3 a = q ? ((Quaternion)pi.GetValue(target)).eulerAngles : (Vector3)pi.GetValue(target);
                    Vector3 b = relative ? a + (Vector3)value : (Vector3)value;
                    if (period > 0f) (a, b) = (b, a);
                    if (speedBased) tw.duration = (b - a).magnitude / duration;
                    sets.Add(k =>
                    {
                        var v = period > 0f ? new Vector3(Elastic(a.x, b.x, k, duration, amplitude, period), Elastic(a.y, b.y, k, duration, amplitude, period), Elastic(a.z, b.z, k, duration, amplitude, period)) : a + (b - a) * k;
                        pi.SetValue(target, q ? (object)Quaternion.Euler(v) : v);
                    });
                }
            }, k => sets.ForEach(s => s(k)));
        }

        // Elastic out from a to b over d seconds: an amplitude below the change means the change itself.
        static float Elastic(float a, float b, float k, float d, float amp, float period)
        {
            if (k >= 1f) return b;
            float c = b - a, s;
            if (amp < Math.Abs(c)) { amp = c; s = period / 4f; }
            else s = period / (2f * MathF.PI) * MathF.Asin(c / amp);
            return b + amp * MathF.Pow(2f, -10f * k) * MathF.Sin((k * d - s) * 2f * MathF.PI / period);
        }
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}
