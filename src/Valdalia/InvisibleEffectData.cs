/*
 * Effect data for invisibility that passes true and false to the player's SetInvisibility as the
 * effect's two values.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "InvisibleEffect", menuName = "Objects/Effect/InvisibleEffect")]
    public class InvisibleEffectData : EffectData
    {
        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            return new InvisibleEffect<bool>(player.PlayerEffects.SetInvisibility,
                true, false, 
                Duration, Type, Level);
        }
    }
}
