// Stand-in for the Unity engine: AudioSource, which plays nothing and only keeps whether it would be playing.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private float? _playedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }

        /// <summary>True from Play until Stop, or until the clip's length has passed when not looping.</summary>
        public bool isPlaying => _playedAt.HasValue && (loop || clip != null && Time.time - _playedAt < clip.length);

        public void Play()
        {
            _playedAt = Time.time;
        }

        public void Stop() => _playedAt = null;
    }
}
