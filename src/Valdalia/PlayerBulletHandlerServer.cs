/*
 * Keeps the bullet data a player currently fires. Setup installs the default from BulletsSettings,
 * and ChangeBulletData replaces it. Null data is ignored and the previous value is kept; before
 * Setup, CurrentBulletData is null.
 */
using UnityEngine;

namespace Valdalia
{
    public class PlayerBulletHandlerServer : MonoBehaviour
    {
        private BulletEffectData currentBulletData;


        public BulletEffectData CurrentBulletData => currentBulletData;


        public void Setup(BulletsSettings bulletsSettings)
        {
            SetBulletData(bulletsSettings.DefaultBulletData);
        }


        public void ChangeBulletData(BulletEffectData bulletData)
        {
            SetBulletData(bulletData);
        }


        private void SetBulletData(BulletEffectData bulletData)
        {
            if (bulletData == null)
            {
                return;
            }

            currentBulletData = bulletData;
        }
    }
}
