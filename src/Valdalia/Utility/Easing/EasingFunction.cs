/*
 * GetEasingFunction turns an Ease into a Function delegate. The two circular curves reshape the
 * progress with a square root, and Blend then interpolates linearly from start to end.
 */
using System;
using UnityEngine;

namespace Valdalia.Utility.Easing
{
    /// <summary>
    /// Each ease maps a progress value from 0 to 1 onto the range from start to end.
    /// </summary>
    public static class EasingFunction
    {
        public delegate float Function(float start, float end, float value);

        public static Function GetEasingFunction(Ease ease)
        {
            switch (ease)
            {
                case Ease.Linear: return (s, e, v) => Blend(s, e, v);
                case Ease.EaseInCirc: return EaseInCirc;
                case Ease.EaseOutCirc: return EaseOutCirc;
                default: throw new ArgumentOutOfRangeException(nameof(ease), ease, null);
            }
        }

        public static float EaseInCirc(float start, float end, float value)
        {
            // At value 0.5 the progress becomes 1 − √0.75 ≈ 0.134, so the curve starts slowly;
            // past ±1, Mathf.Sqrt yields NaN.
            return Blend(start, end, 1f - Mathf.Sqrt(1f - value * value));
        }

        public static float EaseOutCirc(float start, float end, float value)
        {
            // This mirrors EaseInCirc: at 0.5 the progress is √0.75 ≈ 0.866, so the curve moves
            // fast at first.
            return Blend(start, end, Mathf.Sqrt(1f - (1f - value) * (1f - value)));
        }

        private static float Blend(float start, float end, float progress)
        {
            return start + (end - start) * progress;
        }
    }
}
