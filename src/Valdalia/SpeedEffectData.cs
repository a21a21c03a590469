/*
 * Effect data that changes the player's speed by a percent factor for the effect's duration.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "SpeedEffect", menuName = "Objects/Effect/SpeedEffect")]
    public class SpeedEffectData : EffectData
    {
        [Header("SpeedEffectData")]
        [Tooltip("Speed will be increased by Factor value in %. [ Speed = CurrentSpeed + StartSpeed * Factor/100 ]")]
        [SerializeField]
        protected float speedFactor;

        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            // Example: 50 becomes 0.5, and -0.5 is passed as the second value.
            var factor = speedFactor * 0.01f;

            return new Effect<float>(player.PlayerEffects.AddSpeedEffect, factor, factor * -1, Duration, Type, Level);
        }
    }
}
