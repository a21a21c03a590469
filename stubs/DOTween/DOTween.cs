// Stand-in for DOTween (DG.Tweening): the entry points, the tween list and the hidden component that advances it each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum LogBehaviour
    {
        ErrorsOnly
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;
        private static int lastFrame;

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            EnsureDriver();
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Tweener.Float(getter, setter, endValue, duration, null);

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            Tweener.Vector(getter, setter, endValue, duration, null);

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureDriver();
            tweens.Add(tween);
            return tween;
        }

        private static void EnsureDriver()
        {
            // A driver destroyed with the whole scene compares equal to null, and an engine reset restarts the frame count:
            // either way the driver is made again and the old world's tweens are dropped.
            if (driver != null && Time.frameCount >= lastFrame)
                return;
            tweens.Clear();
            lastFrame = Time.frameCount;
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<DOTweenComponent>();
        }

        internal static void Update(float deltaTime)
        {
            lastFrame = Time.frameCount;
            // Tweens made during this pass start on the next frame.
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || tween.sequenced || !tween.isPlaying)
                    continue;
                try
                {
                    tween.Render(tween.elapsed + deltaTime, true);
                }
                catch (Exception e)
                {
                    Debug.LogError("[DOTween] tween killed after an error: " + e);
                    tween.Kill();
                }
                if (tween.complete)
                    tween.Kill();
            }
            tweens.RemoveAll(t => t.killed || t.sequenced);
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
