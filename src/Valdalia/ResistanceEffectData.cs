/*
 * Effect data that grants resistance along with extra resistance time, and removes that time when
 * the effect completes.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "ResistanceEffectData", menuName = "Objects/Effect/ResistanceEffectData")]
    public class ResistanceEffectData : EffectData
    {
        [Header("ResistanceEffectData")]
        [SerializeField]
        private float timeResist;

        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            // The time is added as soon as the effect object is built, so every call adds it
            // again; OnComplete takes the same amount back, for example +2 and then -2.
            player.PlayerEffects.AddResistanceTime(timeResist);
            
            return new Effect<bool>(player.PlayerEffects.SetResistance, true, false, Duration, Type, Level).OnComplete(() => player.PlayerEffects.AddResistanceTime(timeResist * -1f));
        }
    }
}
