/*
 * Bullet behaviour that accepts any player body that is not null.
 */
using UnityEngine;

namespace Valdalia
{
    public class DefaultBulletBehaviour : BulletBehaviour
    {
        protected override bool CanInteractWithBody(IPlayerBody playerBody)
        {
            return !playerBody.IsNull();
        }
    }
}
