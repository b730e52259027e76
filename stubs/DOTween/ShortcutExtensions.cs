// Stands in for DOTween's Transform shortcuts (DOMove..., DOScale, DORotate, DOShake...), DOKill, RotateMode and DOVirtual.
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween also has LocalAxisAdd, which is absent here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored by every shortcut here that takes it. In DOTween, true rounds the
        /// tweened values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform t, Vector3 to, float d, bool snapping = false)
        {
            return V3(t, () => t.position, v => t.position = v, to, d);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform t, Vector3 to, float d, bool snapping = false)
        {
            return V3(t, () => t.localPosition, v => t.localPosition = v, to, d);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, Vector3 to, float d)
        {
            return V3(t, () => t.localScale, v => t.localScale = v, to, d);
        }
        public static Tweener DOMoveZ(this Transform t, float to, float d, bool snapping = false)
        {
            return F(t, () => t.position.z, z => { var v = t.position; v.z = z; t.position = v; }, to, d);
        }
        public static Tweener DOLocalMoveY(this Transform t, float to, float d)
        {
            return F(t, () => t.localPosition.y, y => { var v = t.localPosition; v.y = y; t.localPosition = v; }, to, d);
        }
        public static Tweener DOLocalMoveZ(this Transform t, float to, float d)
        {
            return F(t, () => t.localPosition.z, z => { var v = t.localPosition; v.z = z; t.localPosition = v; }, to, d);
        }
        public static Tweener DOScaleX(this Transform t, float to, float d)
        {
            return F(t, () => t.localScale.x, x => { var v = t.localScale; v.x = x; t.localScale = v; }, to, d);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, true, to, d, mode);
        }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, false, to, d, mode);
        }

        // Fast turns each axis the short way, FastBeyond360 goes the whole way to the given angles,
        // WorldAxisAdd turns by the given angles about the world axes.
        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform t, bool world, Vector3 to, float d, RotateMode mode)
        {
            Quaternion q0 = Quaternion.identity;
            Vector3 from = Vector3.zero, by = Vector3.zero;
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>().Start(t, d, () =>
            {
                q0 = world ? t.rotation : t.localRotation;
                from = q0.eulerAngles;
                by = mode == RotateMode.WorldAxisAdd ? to : to - from;
                if (mode == RotateMode.Fast) by = new Vector3(Short(by.x), Short(by.y), Short(by.z));
            }, p =>
            {
                var q = mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(by * p) * q0 : Quaternion.Euler(from + by * p);
                if (world) t.rotation = q; else t.localRotation = q;
            });
        }
        static float Short(float a) { return a - 360f * MathF.Round(a / 360f); }

        /// <summary>
        /// randomness and snapping are ignored here, and DOShakeRotation ignores randomness too. In
        /// DOTween, randomness limits how far each shake's direction may turn from the last.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float d, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return Shake(t, d, new Vector3(strength, strength, strength), vibrato, fadeOut, () => t.localPosition, v => t.localPosition = v);
        }
        public static Tweener DOShakeRotation(this Transform t, float d, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            return Shake(t, d, strength, vibrato, fadeOut, () => t.localEulerAngles, v => t.localEulerAngles = v);
        }

        // vibrato shakes a second to random offsets within the strength (shrinking with fadeOut), ending where it began.
        static Tweener Shake(Transform t, float d, Vector3 s, int vibrato, bool fadeOut, Func<Vector3> get, Action<Vector3> set)
        {
            Vector3 from = Vector3.zero;
            var pts = new Vector3[Math.Max(2, (int)(vibrato * d)) + 1];
            var tw = new Tweener().Start(t, d, () =>
            {
                from = get();
                for (int i = 1; i < pts.Length - 1; i++)
                    pts[i] = new Vector3(Random.Range(-s.x, s.x), Random.Range(-s.y, s.y), Random.Range(-s.z, s.z)) * (fadeOut ? 1f - (float)i / (pts.Length - 1) : 1f);
            }, p =>
            {
                float f = p * (pts.Length - 1);
                int i = Math.Min((int)f, pts.Length - 2);
                set(from + pts[i] + (pts[i + 1] - pts[i]) * (f - i));
            });
            tw.ease = Ease.Linear;
            return tw;
        }

        /// <summary>
        /// complete is ignored: tweens are always killed unfinished. In DOTween, true first sends
        /// them to their end values and fires their OnComplete.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false) { TweenManager.Kill(target, false); }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float d)
        {
            Vector3 from = Vector3.zero;
            return new TweenerCore<Vector3, Vector3, VectorOptions>().Start(target, d, () => from = get(), p => set(from + (to - from) * p));
        }
        internal static Tweener F(object target, Func<float> get, Action<float> set, float to, float d)
        {
            float from = 0f;
            return new Tweener().Start(target, d, () => from = get(), p => set(from + (to - from) * p));
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return new Tween { delay = delay, onComplete = callback.Invoke }.Start(null, 0f, null, null);
        }
    }
}
