/*
 * Pairs a player with the effect data to stop, both fixed at construction.
 */
using UnityEngine;

namespace Valdalia
{
    public class StopEffectSignal
    {
        public ValdaliaPlayer Player { get; }
        public BaseEffectData BaseEffectData { get; }
        public StopEffectSignal(ValdaliaPlayer player, BaseEffectData baseEffectData)
        {
            Player = player;
            BaseEffectData = baseEffectData;
        }
    }
}
