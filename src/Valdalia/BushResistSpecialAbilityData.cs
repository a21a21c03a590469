/*
 * Special ability asset whose Apply switches on bush resistance in the player's effects; it has no
 * tunable value.
 */
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "BushResistSpecialAbilityData", menuName = "Objects/SpecialAbility/BushResistSpecialAbilityData")]
    public class BushResistSpecialAbilityData : SpecialAbilityData {
        public override void Apply(ValdaliaPlayer player) {
            player.PlayerEffects.SetBushResist(true);
        }
    }
}
