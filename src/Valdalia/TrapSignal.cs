/*
 * Carries trap item data, the player it concerns and a success callback, all fixed by the
 * constructor.
 */
using System;

namespace Valdalia
{
    public class TrapSignal
    {
        public TrapItemData TrapItemData { get; }
        public ValdaliaPlayer Player { get; }
        public Action SuccessCallback { get; }

        public TrapSignal(TrapItemData trapItemData, ValdaliaPlayer player, Action successCallback)
        {
            TrapItemData = trapItemData;
            Player = player;
            SuccessCallback = successCallback;
        }
    }
}
