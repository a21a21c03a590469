/*
 * Pairs a player with a success callback, both set in the constructor and read-only.
 */
using System;

namespace Valdalia
{
    public class UseBulletSignal
    {
        public ValdaliaPlayer Player { get; }
        public Action SuccessCallback { get; }

        public UseBulletSignal(ValdaliaPlayer player, Action successCallback)
        {
            Player = player;
            SuccessCallback = successCallback;
        }
    }
}
