// Stand-in for DOTween (DG.Tweening): the ease curves, computed from one "in" curve per family.
using System;

namespace DG.Tweening
{
    // Settings assets pick any of these by value, so the whole family set is here; Unset means the default, OutQuad.
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset)
                ease = Ease.OutQuad;
            if (ease == Ease.Linear)
                return t;
            var index = ease - Ease.InSine;
            var family = index / 3;
            switch (index % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: case 2: case 3: case 4: return (float)Math.Pow(t, family + 1);
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 7: return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1f - BounceOut(1f - t);
            }
        }

        private static float BounceOut(float t)
        {
            const float k = 7.5625f;
            if (t < 1 / 2.75f) return k * t * t;
            if (t < 2 / 2.75f) return k * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5 / 2.75f) return k * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return k * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}
