// Stand-in for the Unity engine: PlayableDirector, a timeline player that only keeps time.
using System;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public double time { get; set; }
        public double initialTime { get; set; }
        public double duration { get; set; }
        public PlayState state { get; private set; }

        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            time = initialTime;
            state = PlayState.Playing;
        }

        public void Stop()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            time = initialTime;
            stopped?.Invoke(this);
        }
    }

    public enum PlayState
    {
        Paused,
        Playing
    }
}
