/*
 * Effect data that turns on immortality through the player's hand-based setter, passing 1 and -1
 * as the two effect values.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "ImmortalEffect", menuName = "Objects/Effect/ImmortalEffect")]
    public class ImmortalEffect : EffectData
    {
        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            return new Effect<int>(player.PlayerEffects.SetImmortalWithHand, 1, -1, Duration, Type, Level);
        }
    }
}
