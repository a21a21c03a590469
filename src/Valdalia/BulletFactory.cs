/*
 * Spawns a networked bullet through Bolt at the given position with no rotation, registers it,
 * sizes it using the bullet mass as its area, attaches the bullet's extra components and records
 * its owner. CreateBulletBody returns the IBulletBody, or logs an error and returns null when the
 * prefab has none.
 */
using UnityEngine;

namespace Valdalia
{
    public class BulletFactory
    {
        private const string Tag = "BulletFactory";
        private const string BulletName = "Bullet";
        
        public IBulletBody CreateBulletBody(ValdaliaPlayer owner, Vector2 position, BulletEffectData bulletData)
        {
            return CreateNewBullet(owner, position, bulletData);
        }

        private IBulletBody CreateNewBullet(ValdaliaPlayer owner, Vector2 position, BulletEffectData bulletData)
        {
            var bulletBoltEntity = BoltNetwork.Instantiate(bulletData.BulletPrefab, position, Quaternion.identity);
            bulletBoltEntity.name = BulletName;
            
            bulletBoltEntity.AddPOI();
            var body = bulletBoltEntity.gameObject.GetComponent<IBulletBody>();
            if (body == null)
            {
                GameLogger.Error($"{Tag}: CreateNewBullet NullReferenceException");
                return null;
            }
            
            // The area is set here so the caller can read the bullet's area right after creation.
            body.SetSizeArea(bulletData.Mass);
            bulletData.AddBulletComponents(bulletBoltEntity.gameObject);
            bulletBoltEntity.gameObject.GetComponent<BulletBehaviour>().SetOwner(owner);
            return body;
        }
    }
}
