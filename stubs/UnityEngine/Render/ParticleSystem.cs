// Stand-in for the Unity engine: ParticleSystem, which only keeps whether it plays (for its duration, from Play or from creation).
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] internal bool Prewarm;
        [SerializeField] internal float Duration = 5f;
        [SerializeField] internal bool PlayOnAwake = true;
        internal Color StartColor = Color.white;
        [NonSerialized] private float _playedAt;
        [NonSerialized] private bool _explicitPlay;
        [NonSerialized] private bool _stopped;

        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            _playedAt = Time.time;
        }

        /// <summary>
        /// Plays for Duration seconds from attach or Play, never looping: a 5 s system attached at
        /// time 2 stops reporting at 7.
        /// </summary>
        public bool isPlaying => !_stopped && (PlayOnAwake || _explicitPlay) && Time.time - _playedAt < Duration;

        public MainModule main => new MainModule(this);

        public void Play()
        {
            _playedAt = Time.time;
            _explicitPlay = true;
            _stopped = false;
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) system._stopped = true;
        }

        /// <summary>
        /// Empty, unlike Unity, which removes the live particles.
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// Empty, unlike Unity, which advances the system by t.
        /// </summary>
        public void Simulate(float t)
        {
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
                if (system.isPlaying) return true;
            return false;
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool prewarm => _system.Prewarm;
            public float duration => _system.Duration;
            public bool playOnAwake => _system.PlayOnAwake;

            public MinMaxGradient startColor
            {
                get => _system.StartColor;
                set => _system.StartColor = value.color;
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmitting
    }
}
