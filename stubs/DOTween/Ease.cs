// Stand-in for DOTween (DG.Tweening): the ease curves, computed from one "in" curve per family.
using System;

namespace DG.Tweening
{
    // The eases the code and the settings assets name; Unset (a settings field left blank) means the default, OutQuad.
    public enum Ease
    {
        Unset, Linear,
        InQuad, OutQuad,
        InCubic, OutCubic,
        InBack, OutBack
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset)
                ease = Ease.OutQuad;
            if (ease == Ease.Linear)
                return t;
            var index = ease - Ease.InQuad;
            var family = index / 2;
            return index % 2 == 0 ? In(family, t) : 1f - In(family, 1f - t);
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0: case 1: return (float)Math.Pow(t, family + 2);
                default: return t * t * (2.70158f * t - 1.70158f);
            }
        }
    }
}
