// Stand-in for the Unity engine: the scheduler that resumes coroutines each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        internal static void Reset() => Running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in Running.ToArray())
                if (c.Owner == owner && routine != null && c.Routine == routine) Finish(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in Running.ToArray())
                if (ReferenceEquals(c.Owner, owner)) Finish(c);
        }

        private static void Finish(Coroutine co)
        {
            co.Done = true;
            Running.Remove(co);
        }

        /// <summary>Resumes every coroutine whose wait is over (after Update, as in Unity).</summary>
        internal static void Resume()
        {
            foreach (var co in Running.ToArray())
                if (!co.Done && Ready(co)) Advance(co);
        }

        private static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.WaitFrame) return false;
            switch (co.Waiting)
            {
                case WaitForSeconds _:
                    return Time.time >= co.WaitUntil;
                case WaitForSecondsRealtime _:
                    return Time.UnscaledTime >= co.WaitUntil;
                case Coroutine inner:
                    return inner.Done;
                // Any other yielded value resumes after the next Update. In Unity,
                // WaitForEndOfFrame resumes at the end of the frame and an AsyncOperation only
                // once it completes.
                default:
                    return true;
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) Finish(co);
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                co.Waiting = current;
                co.WaitFrame = Time.frameCount;
                if (current is WaitForSeconds w) co.WaitUntil = Time.time + w.Seconds;
                else if (current is WaitForSecondsRealtime r) co.WaitUntil = Time.UnscaledTime + r.Seconds;
                if (current is Coroutine inner && inner.Done) continue;
                return;
            }
        }
    }
}
