/*
 * Special ability asset that, when applied, switches on special resistance in the player's effects
 * and then adds timeResist to their resistance time.
 */
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "ResistanceSpecialAbilityData", menuName = "Objects/SpecialAbility/ResistanceSpecialAbilityData")]
    public class ResistanceSpecialAbilityData : SpecialAbilityData {
        [Header("ResistanceSpecialAbilityData")] [SerializeField]
        private float timeResist;

        public override void Apply(ValdaliaPlayer player) {
            player.PlayerEffects.SetSpecialResistance(true);
            player.PlayerEffects.AddResistanceTime(timeResist);
        } 
    }
}
