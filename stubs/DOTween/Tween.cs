// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences, each a function of its elapsed time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal object target;
        internal TweenCallback onComplete, onUpdate, onPause;
        internal bool isPlaying = true, started, complete, killed, sequenced;
        internal float elapsed;

        internal float FullDuration => duration <= 0f ? 0f : loops < 0 ? float.PositiveInfinity : duration * loops;

        public void Play()
        {
            if (!killed && !complete)
                isPlaying = true;
        }

        public void Pause()
        {
            if (killed || !isPlaying)
                return;
            isPlaying = false;
            onPause?.Invoke();
        }

        public void Kill()
        {
            killed = true;
            isPlaying = false;
        }

        public bool IsComplete() => complete;

        public float Elapsed(bool includeLoops = true) =>
            includeLoops || duration <= 0f ? elapsed : elapsed >= FullDuration ? duration : elapsed % duration;

        public void Goto(float to, bool andPlay = false)
        {
            if (killed)
                return;
            Render(to, false);
            isPlaying = andPlay && !complete;
        }

        // Shows the tween at the given elapsed time; "playing" is false for jumps, which skip a sequence's callbacks.
        internal void Render(float time, bool playing)
        {
            if (target is UnityEngine.Object unityTarget && unityTarget == null)
            {
                Kill();
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed = Math.Min(Math.Max(time, 0f), FullDuration);
            var position = 0f;
            if (duration > 0f)
            {
                var loop = (int)(elapsed / duration);
                position = elapsed - loop * duration;
                if (elapsed >= FullDuration)
                {
                    loop = loops - 1;
                    position = duration;
                }
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                    position = duration - position;
            }
            Apply(position, playing);
            onUpdate?.Invoke();
            var done = elapsed >= FullDuration;
            if (done == complete)
                return;
            complete = done;
            if (done)
            {
                isPlaying = false;
                onComplete?.Invoke();
            }
        }

        internal abstract void Begin();

        internal abstract void Apply(float position, bool playing);
    }

    public class Tweener : Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool relative, snapping;
        private Action begin;
        private Action<float> apply;

        internal override void Begin() => begin();

        internal override void Apply(float position, bool playing)
        {
            var fraction = duration > 0f ? position / duration : 1f;
            apply(curve != null ? EvaluateCurve(fraction) : Eases.Evaluate(ease, fraction));
        }

        // The curve is stretched over the tween: its last key's time is the tween's end.
        private float EvaluateCurve(float fraction)
        {
            var keys = curve.keys;
            return curve.Evaluate(keys.Length == 0 ? 0f : fraction * keys[keys.Length - 1].time);
        }

        internal static Tweener Float(Func<float> getter, Action<float> setter, float endValue, float duration, object target)
        {
            var tweener = new Tweener { duration = duration, target = target };
            float from = 0f, to = 0f;
            tweener.begin = () =>
            {
                from = getter();
                to = tweener.relative ? from + endValue : endValue;
            };
            tweener.apply = k =>
            {
                var value = from + (to - from) * k;
                setter(tweener.snapping ? (float)Math.Round(value) : value);
            };
            return DOTween.Add(tweener);
        }

        // endFromStart, when given, works out the end value from the start value.
        internal static Tweener Vector(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, object target,
            Func<Vector3, Vector3> endFromStart = null)
        {
            var tweener = new Tweener { duration = duration, target = target };
            Vector3 from = default, to = default;
            tweener.begin = () =>
            {
                from = getter();
                to = endFromStart != null ? endFromStart(from) : tweener.relative ? from + endValue : endValue;
            };
            // Snapping is ignored here, so a Vector3 tween is never rounded; DOTween rounds each
            // axis of a Vector3 tween when snapping is set.
            tweener.apply = k => setter(from + (to - from) * k);
            return DOTween.Add(tweener);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float time, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        private float lastStart;
        private float previousPosition = -1f;

        public Sequence Append(Tween tween) => Insert(duration, tween);

        public Sequence Join(Tween tween) => Insert(lastStart, tween);

        public Sequence Insert(float atPosition, Tween tween)
        {
            tween.sequenced = true;
            tween.isPlaying = false;
            if (tween.loops < 0)
                tween.loops = 1;
            items.Add((atPosition, tween, null));
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + tween.FullDuration);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float position, bool playing)
        {
            foreach (var (time, tween, callback) in items)
            {
                if (callback != null)
                {
                    if (playing && previousPosition < time && time <= position)
                        callback();
                }
                else if (position >= time || tween.started)
                {
                    tween.Render(Math.Min(position - time, tween.FullDuration), playing);
                }
            }
            previousPosition = position > 0f ? position : -1f;
        }
    }
}
