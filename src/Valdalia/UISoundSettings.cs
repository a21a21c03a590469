/*
 * Serializable settings entry that adds a SoundType.UI key to BaseSoundSettings, readable and
 * settable from code.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [Serializable]
    public class UISoundSettings : BaseSoundSettings
    {
        [SerializeField] private SoundType.UI soundType;
        public SoundType.UI SoundType { get { return soundType; } }
        
        public void SetSoundType(SoundType.UI soundType)
        {
            this.soundType = soundType;
        } 
    }
}
