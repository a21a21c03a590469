// Stand-in for DOTween (DG.Tweening): the chained settings of a tween and the shortcuts on engine objects.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            // Only a Tweener takes the ease in this stub, so any other tween is returned
            // unchanged; DOTween also lets a Sequence be eased, which applies the ease to the
            // whole sequence.
            if (tween is Tweener tweener)
            {
                tweener.ease = ease;
                tweener.curve = null;
            }
            return tween;
        }

        public static T SetEase<T>(this T tween, AnimationCurve curve) where T : Tween
        {
            // As with the Ease overload, a curve given to a tween that is not a Tweener is dropped
            // in this stub, while DOTween eases a Sequence as a whole.
            if (tween is Tweener tweener)
                tweener.curve = curve;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (!tween.started)
            {
                tween.loops = loops == 0 ? 1 : loops;
                tween.loopType = loopType;
            }
            return tween;
        }

        public static T SetRelative<T>(this T tween) where T : Tween
        {
            if (tween is Tweener tweener && !tween.started)
                tweener.relative = true;
            return tween;
        }

        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        public static Tweener SetOptions(this Tweener tweener, bool snapping)
        {
            tweener.snapping = snapping;
            return tweener;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T OnUpdate<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onUpdate = action;
            return tween;
        }

        public static T OnPause<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onPause = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Vector(() => target.position, v => target.position = v, endValue, duration, target);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Vector(() => target.localPosition, v => target.localPosition = v, endValue, duration, target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Vector(() => target.localScale, v => target.localScale = v, endValue, duration, target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            Tweener.Float(() => target.localScale.x, x =>
            {
                var scale = target.localScale;
                scale.x = x;
                target.localScale = scale;
            }, endValue, duration, target);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Tweener.Float(() => target.localScale.y, y =>
            {
                var scale = target.localScale;
                scale.y = y;
                target.localScale = scale;
            }, endValue, duration, target);

        // Each Euler angle turns the short way round to its end value.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Vector(() => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, target,
                from => new Vector3(from.x + ShortTurn(from.x, endValue.x), from.y + ShortTurn(from.y, endValue.y), from.z + ShortTurn(from.z, endValue.z)));

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tweener.Float(() => target.alpha, a => target.alpha = a, endValue, duration, target);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Tweener.Float(() => target.color.a, a =>
            {
                var color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration, target);

        private static float ShortTurn(float from, float to)
        {
            var turn = (to - from) % 360f;
            return turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn;
        }
    }
}
