/*
 * Bullet effect asset that attaches an AstralBulletBehaviour, so its bullets interact only with
 * bodies owned by the shooter.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "AstralBulletEffectData", menuName = "Objects/Bullets/AstralBulletEffectData")]
    public class AstralBulletEffectData : BulletEffectData
    {
        public override void AddBulletComponents(GameObject gameObject)
        {
            AddBulletBehaviour<AstralBulletBehaviour>(gameObject);
        }
    }
}
