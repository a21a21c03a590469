/*
 * Drives a bullet GameObject: when a player body enters its 2D trigger and passes the interaction
 * check, the bullet is consumed first and the effect's ability is then applied from the bullet to
 * that body. SetData and SetOwner must be called before Start and before any collision, because
 * Start reads the effect data and the check reads the owner's id. The effect decides whether the
 * body eats the bullet through an EatBulletSignal or the bullet just calls BeEaten.
 * DestroyWhenStoped bullets poll their speed every frame until it drops.
 */
using System.Collections;
using UnityEngine;

namespace Valdalia
{
    public class BulletBehaviour : MonoBehaviour
    {
        /// <summary>
        /// This is compared with sqrMagnitude, so any speed up to 1 counts as stopped; a velocity
        /// of (0.6, 0.8) gives 0.36 + 0.64 = 1 and stops.
        /// </summary>
        private const float StopVelositySqr = 1;
        private BulletEffectData BulletData;
        private BulletBody bulletBody;
        protected ValdaliaPlayer owner;

        protected BulletBody BulletBody
        {
            get
            {
                if (bulletBody == null)
                {
                    bulletBody = GetComponent<BulletBody>();
                }
                return bulletBody;
            }
        }
        
        private void Start()
        {
            if (BulletData.DestructionType == BulletEffectData.Destruction.DestroyWhenStoped)
            {
                StartCoroutine(CheckBodyVelocity());
            }
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            if (!BulletBody.isAlive)
                return;
            var playerBody = collision.GetComponent<IPlayerBody>();
            if (CanInteractWithBody(playerBody))
            {
                EatBullet(playerBody);
                ApplyActionToBody(playerBody);
            }
        }

        public void SetOwner(ValdaliaPlayer owner)
        {
            this.owner = owner;
        }
        public void SetData(BulletEffectData bulletData)
        {
            BulletData = bulletData;
        }

        private bool IsVelocityAlmostZero()
        {
            return BulletBody.PhysicalBody.Velocity.sqrMagnitude <= StopVelositySqr;
        }
        
        protected virtual void InteractWithBody(IPlayerBody playerBody)
        {
            if (BulletData.InteractionType == BulletEffectData.Interaction.Eat)
                PlayerBodyEatBullet(playerBody);
            else
                BulletBody.BeEaten();
        }

        /// <summary>
        /// The base rule hits only bodies that belong to other players.
        /// </summary>
        protected virtual bool CanInteractWithBody(IPlayerBody playerBody)
        {
            return !playerBody.IsNull() && playerBody.PlayerId != owner.UserData.Id;
        }

        protected virtual void EatBullet(IPlayerBody playerBody)
        {
            InteractWithBody(playerBody);
        }

        protected virtual void ApplyActionToBody(IPlayerBody playerBody)
        {
            BulletData.AbilityData.Apply(null, gameObject, playerBody.gameObject);
        }

        private void PlayerBodyEatBullet(IPlayerBody playerBody)
        {
            SignalBusGarage.SignalBus.Fire(new EatBulletSignal(playerBody, BulletBody));
        }

        private IEnumerator CheckBodyVelocity()
        {
            while (!IsVelocityAlmostZero())
            {
                yield return null;
            }

            BulletBody.BeEaten();
        }
    }
}
