/*
 * Speed effect variant that plays a slow-trap sound on the player's first body, if any, before
 * building the same speed effect as its base.
 */
using System.Linq;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "SpeedDownEffect", menuName = "Objects/Effect/SpeedDownEffect")]
    public class SpeedDownEffect : SpeedEffectData
    {
        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            IPlayerBody body = player.PlayerBodyContainer.Bodies.FirstOrDefault();
            // The null-conditional skips the sound when the player has no bodies.
            body?.SendAudioEvent(SoundType.SFX.SlowTrapImpact);

            // Same conversion as the base class; the sign of speedFactor sets the direction, so
            // -30 gives -0.3 and then 0.3.
            var factor = speedFactor * 0.01f;

            return new Effect<float>(player.PlayerEffects.AddSpeedEffect, factor, factor * -1, Duration, Type, Level);
        }
    }
}
