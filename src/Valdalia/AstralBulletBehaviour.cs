/*
 * Bullet behaviour that accepts only its owner's bodies, reversing the base interaction check.
 */
namespace Valdalia
{
    public class AstralBulletBehaviour : BulletBehaviour
    {
        protected override bool CanInteractWithBody(IPlayerBody playerBody)
        {
            return !playerBody.IsNull() && playerBody.PlayerId == owner.UserData.Id;
        }
    }
}
