// Stand-in for the Unity engine: PlayableDirector, a timeline player that only keeps time and says when it stops.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        private static readonly List<PlayableDirector> Playing = new List<PlayableDirector>();

        public double time { get; set; }
        public double initialTime { get; set; }
        public double duration { get; set; }

        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            time = initialTime;
            if (!Playing.Contains(this)) Playing.Add(this);
        }

        public void Stop()
        {
            if (!Playing.Remove(this)) return;
            time = initialTime;
            stopped?.Invoke(this);
        }

        /// <summary>Moves the playing timelines on; one that passes its duration stops.</summary>
        internal static void Advance(float deltaTime)
        {
            foreach (var director in Playing.ToArray())
            {
                if (director.Destroyed)
                {
                    Playing.Remove(director);
                    continue;
                }
                if (!director.isActiveAndEnabled) continue;
                director.time += deltaTime;
                if (director.time >= director.duration) director.Stop();
            }
        }

        internal static void Reset() => Playing.Clear();
    }
}
