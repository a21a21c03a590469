using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "EffectsVfxSettings", menuName = "Settings/EffectsVfxSettings")]
    public class EffectsVfxSettings : ScriptableObject {
        [SerializeField, Header("Vfx Settings")]
        private bool isVfxFadeEnabled = true;
        [SerializeField]
        private float timeBeforeEndEffectToBeginFade = 3f;
        [SerializeField]
        private float fadeOutVfxEffectTime = 0.5f;
        [SerializeField]
        private float fadeInVfxEffectTime = 0.15f;

        public bool IsVfxFadeEnabled => isVfxFadeEnabled;
        public float TimeBeforeEndEffectToBeginFade => timeBeforeEndEffectToBeginFade;
        public float FadeOutVfxEffectTime => fadeOutVfxEffectTime;
        public float FadeInVfxEffectTime => fadeInVfxEffectTime;
    }
}
