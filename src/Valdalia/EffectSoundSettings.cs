using System;
using UnityEngine;

namespace Valdalia
{
    /// <summary>
    /// Serialized settings for one sound effect, keyed by its effect type.
    /// </summary>
    [Serializable]
    public class EffectSoundSettings : BaseSoundSettings
    {
        [SerializeField] private SoundType.SFX soundType;
        public SoundType.SFX SoundType { get { return soundType; } }
    }
}
