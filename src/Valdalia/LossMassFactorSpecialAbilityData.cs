/*
 * Special ability asset that, when applied, passes its inspector-set lossMassFactor to the
 * player's effects as their loss mass factor.
 */
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "LossMassFactorSpecialAbilityData", menuName = "Objects/SpecialAbility/LossMassFactorSpecialAbilityData")]
    public class LossMassFactorSpecialAbilityData : SpecialAbilityData {
        [SerializeField, Header("LossMassFactorSpecialAbilityData")]
        private float lossMassFactor;
        
        public override void Apply(ValdaliaPlayer player) {
            player.PlayerEffects.SetLossMassFactor(lossMassFactor);
        }
    }
}
