using System;
using UnityEngine;

namespace Valdalia
{
    /// <summary>
    /// Serialized settings shared by every sound: the clip and how a GameAudioSource plays it.
    /// </summary>
    [Serializable]
    public class BaseSoundSettings
    {
        [SerializeField] private AudioClip audioClip;
        [SerializeField] [Range(0f, 1f)] private float volume = 1f;
        [SerializeField] private bool isLoop;
        /// <summary>
        /// A persistent sound keeps playing when another scene loads.
        /// </summary>
        [SerializeField] private bool isPersist;
        /// <summary>
        /// Seconds a stopped sound takes to fade to silence; zero stops it at once.
        /// </summary>
        [SerializeField] private float fadeOutSeconds;

        public AudioClip AudioClip { get { return audioClip; } }
        public float Volume { get { return volume; } }
        public bool IsLoop { get { return isLoop; } }
        public bool IsPersist { get { return isPersist; } }
        public float FadeOutSeconds { get { return fadeOutSeconds; } }
    }
}
