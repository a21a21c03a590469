/*
 * Carries a player, the effect data to use and a success callback; the constructor sets all three
 * and nothing changes them afterwards.
 */
using System;

namespace Valdalia
{
    public class UseEffectSignal
    {
        public ValdaliaPlayer Player { get; }
        public BaseEffectData BaseEffectData { get; }
        public Action SuccessCallback { get; }
        public UseEffectSignal(ValdaliaPlayer player, BaseEffectData baseEffectData, Action successCallback)
        {
            Player = player;
            BaseEffectData = baseEffectData;
            SuccessCallback = successCallback;
        }
    }
}
