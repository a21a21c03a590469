/*
 * Special ability asset that, when applied, passes its inspector-set openTimeFactor to the
 * player's effects as the drop open time factor; how the factor is used is decided there.
 */
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "DropOpenFactorSpecialAbilityData", menuName = "Objects/SpecialAbility/DropOpenFactorSpecialAbilityData")]
    public class DropOpenFactorSpecialAbilityData : SpecialAbilityData {
        [Header("DropOpenFactorSpecialAbilityData")]
        [SerializeField] private float openTimeFactor;
        
        public override void Apply(ValdaliaPlayer player) {
            player.PlayerEffects.SetDropOpenTimeFactor(openTimeFactor);
        }
    }
}
