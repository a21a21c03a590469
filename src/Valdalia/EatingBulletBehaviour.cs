/*
 * Bullet behaviour that eats what it touches. Every trigger contact is checked both on entry and
 * on each stay step. Food makes the bullet owner eat it through a signal. A player body larger
 * than the bullet destroys the bullet; otherwise, if the bullet is larger and overlaps the body,
 * the owner eats that body through a signal.
 */
using static SignalBusGarage;
using UnityEngine;

namespace Valdalia
{
    public class EatingBulletBehaviour : BulletBehaviour
    {
        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            CheckCollision(collision);
        }

        /// <summary>
        /// Checking on stay as well catches contacts whose conditions change while the colliders
        /// still overlap, such as a size change.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collision)
        {
            CheckCollision(collision);
        }

        private void CheckCollision(Collider2D collision)
        {
            var collisionObject = collision.GetComponent<ICollisionObject>();

            // Ignores colliders without an ICollisionObject and any bullet that has no owner.
            if (collisionObject.IsNull() || owner == null)
            {
                return;
            }

            switch (collisionObject.Type)
            {
                case ObjectType.Food:
                    var eatableObject = collision.GetComponent<IEatableObject>();
                    EatFoodEvenly(eatableObject);
                    break;
                case ObjectType.PlayerBody:
                    var body = collision.GetComponent<IPlayerBody>();
                    if (CanInteractWithBody(body))
                    {
                        // Strictly larger radius wins: a body of radius 2 against a bullet of
                        // radius 1.5 destroys the bullet, while equal radii fall through to the
                        // intersection test.
                        if (IsBodyBiggerThenBullet(body))
                        {
                            BulletBody.BeEaten();
                        }
                        else if (BodyIntersection.IsFirstBodyLargerAndIntersectSecond(BulletBody, body))
                        {
                            EatPlayerBodyEvenly(body);
                        }
                    }
                    break;
            }
        }

        private void EatFoodEvenly(IEatableObject eatableObject)
        {
            SignalBus.Fire(new EatFoodEvenlySignal(owner, eatableObject));
        }
        
        private void EatPlayerBodyEvenly(IPlayerBody eatableBody)
        {
            // The body is eaten on behalf of the owner's user Id, not the owner object itself.
            SignalBus.Fire(new EatPlayerBodyEvenlySignal(owner.UserData.Id, eatableBody));
        }

        private bool IsBodyBiggerThenBullet(IPlayerBody playerBody)
        {
            return playerBody.Radius > BulletBody.Radius;
        }
    }
}
