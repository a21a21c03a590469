/*
 * Bullet data variant whose spawned bullets get EatingBulletBehaviour, so they eat food and
 * smaller bodies.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenuAttribute(fileName = "EatingBulletEffectData", menuName = "Objects/Bullets/EatingBulletEffectData")]
    public class EatingBulletEffectData : BulletEffectData
    {
        public override void AddBulletComponents(GameObject gameObject)
        {
            AddBulletBehaviour<EatingBulletBehaviour>(gameObject);
        }
    }
}
