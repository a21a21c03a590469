using System;
using UnityEngine;

namespace Valdalia
{
    /// <summary>
    /// Serialized settings for one music track, keyed by its music type.
    /// </summary>
    [Serializable]
    public class MusicSoundSettings : BaseSoundSettings
    {
        [SerializeField] private SoundType.Music soundType;
        public SoundType.Music SoundType { get { return soundType; } }
    }
}
