/*
 * Base for effect data that adds a pooled visual effect prefab to the common effect settings.
 */
using UnityEngine;

namespace Valdalia
{
    public abstract class EffectData : BaseEffectData
    {
        [Header("EffectData")] 
        [SerializeField]
        private EffectPoolObject vfxPrefab;
        
        public EffectPoolObject VfxPrefab => vfxPrefab;
    }
}
