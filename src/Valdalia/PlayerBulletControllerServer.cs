/*
 * Handles bullet signals for players. ChangeBullet stores the signal's bullet data in the player's
 * PlayerBulletHandlerServer and then invokes the success callback. FireBullet shoots the player's
 * current bullet data from BodyGunServer in the direction of the player's last input.
 */
using UnityEngine;

namespace Valdalia
{
    public class PlayerBulletControllerServer
    {
        private readonly BodyGunServer bodyGun;


        public PlayerBulletControllerServer(BodyGunServer bodyGun)
        {
            this.bodyGun = bodyGun;
        }


        public void ChangeBullet(ApplyBulletItemSignal signal)
        {
            var player = signal.Player;
            var bulletData = signal.BulletData;
            var successCallback = signal.SuccessCallback;

            player.PlayerBulletHandlerServer.ChangeBulletData(bulletData);

            // The callback runs even when the handler ignores null bullet data.
            successCallback?.Invoke();
        }


        public void FireBullet(UseBulletSignal useBulletSignal)
        {
            var player = useBulletSignal.Player;
            Shot(player, player.LastInput, GetBulletData(player));
        }


        private void Shot(ValdaliaPlayer player, Vector2 fireDirection, BulletEffectData bulletData)
        {
            bodyGun.Shoot(player, fireDirection, bulletData);
        }


        private BulletEffectData GetBulletData(ValdaliaPlayer player)
        {
            return player.PlayerBulletHandlerServer.CurrentBulletData;
        }
    }
}
