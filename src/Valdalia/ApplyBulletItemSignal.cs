/*
 * Carries a player, the bullet effect data for that player and a success callback; the constructor
 * sets all three and the get-only properties keep them fixed.
 */
using System;

namespace Valdalia
{
    public class ApplyBulletItemSignal
    {
        public ValdaliaPlayer Player { get; }
        public BulletEffectData BulletData { get; }
        public Action SuccessCallback { get; }

        public ApplyBulletItemSignal(ValdaliaPlayer player, BulletEffectData bulletData, Action successCallback)
        {
            Player = player;
            BulletData = bulletData;
            SuccessCallback = successCallback;
        }
    }
}
