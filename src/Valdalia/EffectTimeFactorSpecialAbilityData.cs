/*
 * Special ability asset that, when applied, passes its inspector-set effectTimeFactor to the
 * player's effects as the time factor for positive effects.
 */
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "EffectTimeFactorSpecialAbilityData", menuName = "Objects/SpecialAbility/EffectTimeFactorSpecialAbilityData")]
    public class EffectTimeFactorSpecialAbilityData : SpecialAbilityData {
        [SerializeField, Header("EffectTimeFactorSpecialAbilityData")]
        private float effectTimeFactor;
        
        public override void Apply(ValdaliaPlayer player) {
            player.PlayerEffects.SetPositiveEffectsTimeFactor(effectTimeFactor);
        }
    }
}
