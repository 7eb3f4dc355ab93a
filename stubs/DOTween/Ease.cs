// Replacement for DOTween (DG.Tweening): the easing curves the game uses (default OutQuad) and loop types.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only these nine curves. DOTween's Ease has many more and starts with Unset, so
    /// the numeric values differ from DOTween's.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        InQuad,
        OutQuad,
        InOutCubic,
        InBack,
        OutBack,
        OutCirc,
        OutBounce
    }

    /// <summary>
    /// DOTween also offers Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    internal static class EaseCurve
    {
        const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(2 - 2 * t, 3) / 2;
                case Ease.InBack: return (Overshoot + 1) * t * t * t - Overshoot * t * t;
                case Ease.OutBack: return 1 + (Overshoot + 1) * MathF.Pow(t - 1, 3) + Overshoot * (t - 1) * (t - 1);
                case Ease.OutCirc: return MathF.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.OutBounce: return Bounce(t);
                default: return t;
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}
