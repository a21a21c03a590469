/*
 * Bullet data variant whose spawned bullets get DefaultBulletBehaviour in place of the base
 * behaviour.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "DefaultBulletEffectData", menuName = "Objects/Bullets/DefaultBulletEffectData")]
    public class DefaultBulletEffectData : BulletEffectData
    {
        public override void AddBulletComponents(GameObject gameObject)
        {
            AddBulletBehaviour<DefaultBulletBehaviour>(gameObject);
        }
    }
}
