// Stands in for DOTween's Ease enum and its easing curves (the standard formulas); HOTween's EaseType maps onto it.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only some of DOTween's Ease values exist here. Others, such as InExpo, OutElastic and
    /// InCirc, are absent.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InCubic, OutCubic, InOutCubic, OutQuint, InOutCirc, InBack, OutBack, OutBounce }

    internal static class Eases
    {
        const float C1 = 1.70158f, C3 = C1 + 1f, PI = MathF.PI;

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InSine: return 1f - MathF.Cos(t * PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * PI / 2f);
                case Ease.InOutSine: return (1f - MathF.Cos(t * PI)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - MathF.Pow(1f - t, 3f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(2f - 2f * t, 3f) / 2f;
                case Ease.OutQuint: return 1f - MathF.Pow(1f - t, 5f);
                case Ease.InOutCirc: return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (1f + MathF.Sqrt(1f - MathF.Pow(2f - 2f * t, 2f))) / 2f;
                case Ease.InBack: return C3 * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1f + C3 * MathF.Pow(t - 1f, 3f) + C1 * MathF.Pow(t - 1f, 2f);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default: return t;
            }
        }
    }
}
