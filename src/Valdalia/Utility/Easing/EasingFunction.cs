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
                case Ease.EaseInQuad: return (s, e, v) => Blend(s, e, v * v);
                case Ease.EaseOutQuad: return (s, e, v) => Blend(s, e, 1f - (1f - v) * (1f - v));
                case Ease.EaseInOutQuad: return (s, e, v) => Blend(s, e, v < 0.5f ? 2f * v * v : 1f - 2f * (1f - v) * (1f - v));
                case Ease.EaseInCubic: return (s, e, v) => Blend(s, e, v * v * v);
                case Ease.EaseOutCubic: return (s, e, v) => Blend(s, e, 1f - Mathf.Pow(1f - v, 3f));
                case Ease.EaseInOutCubic: return (s, e, v) => Blend(s, e, v < 0.5f ? 4f * v * v * v : 1f - 4f * Mathf.Pow(1f - v, 3f));
                case Ease.EaseInSine: return (s, e, v) => Blend(s, e, 1f - Mathf.Cos(v * Mathf.PI * 0.5f));
                case Ease.EaseOutSine: return (s, e, v) => Blend(s, e, Mathf.Sin(v * Mathf.PI * 0.5f));
                case Ease.EaseInOutSine: return (s, e, v) => Blend(s, e, (1f - Mathf.Cos(v * Mathf.PI)) * 0.5f);
                case Ease.EaseInCirc: return EaseInCirc;
                case Ease.EaseOutCirc: return EaseOutCirc;
                case Ease.EaseInOutCirc: return (s, e, v) => v < 0.5f ? EaseInCirc(s, (s + e) * 0.5f, v * 2f) : EaseOutCirc((s + e) * 0.5f, e, v * 2f - 1f);
                default: throw new ArgumentOutOfRangeException(nameof(ease), ease, null);
            }
        }

        public static float EaseInCirc(float start, float end, float value)
        {
            return Blend(start, end, 1f - Mathf.Sqrt(1f - value * value));
        }

        public static float EaseOutCirc(float start, float end, float value)
        {
            return Blend(start, end, Mathf.Sqrt(1f - (1f - value) * (1f - value)));
        }

        private static float Blend(float start, float end, float progress)
        {
            return start + (end - start) * progress;
        }
    }
}
