/*
 * Effect data that grows the player's size by a percent for the effect's duration.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "MassUpEffectData", menuName = "Objects/Effect/MassUpEffectData")]
    public class MassUpEffectData : EffectData
    {
        [Header("MassUpEffectData")] [Tooltip("Mass will be increased by Factor value in %. [ Mass = NewMass + NewMass * MassFactor/100 ]")]
        [SerializeField]
        private float massFactor;
       
        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            // Percent to fraction: 20 gives 0.2, and the second value, -0.2, is the matching
            // negative.
            var factor = massFactor * 0.01f;
            
            return new Effect<float>(player.PlayerEffects.AddSizeEffect, factor, factor * -1, Duration, Type, Level);
        }
    }
}
