// Stand-in for the Unity engine: ParticleSystem, playing state only.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        internal Color StartColor = Color.white;
        [SerializeField] internal bool Prewarm;
        [SerializeField] internal float Duration = 5f;
        [SerializeField] internal bool PlayOnAwake = true;

        public void Play() => isPlaying = true;

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) system.isPlaying = false;
        }

        public void Clear()
        {
        }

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
        StopEmittingAndClear,
        StopEmitting
    }
}
