/*
 * Makes client-side player bodies stop colliding with each other once their single lifetime
 * expires. After Setup, each body added to the container is watched for that expiry. An expired
 * body still attached to its network entity has its collider set to ignore every body already
 * listed, then joins the list. Removing a body from the container unsubscribes it and drops it
 * from the list, and OnDestroy detaches from the container events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class PlayerBodyLifeTimeHandler : MonoBehaviour
    {
        private List<IPlayerBody> bodiesForIgnoreCollision = new List<IPlayerBody>();
        
        private PlayerBodyContainer playerBodyContainer;

        private void OnDestroy()
        {
            if (playerBodyContainer != null)
            {
                playerBodyContainer.OnAdded -= PlayerBodyContainer_OnAdded;
                playerBodyContainer.OnRemoved -= PlayerBodyContainer_OnRemoved;
            }
        }
        
        public void Setup(PlayerBodyContainer playerBodyContainer)
        {
            this.playerBodyContainer = playerBodyContainer;
            playerBodyContainer.OnAdded += PlayerBodyContainer_OnAdded;
            playerBodyContainer.OnRemoved += PlayerBodyContainer_OnRemoved;
        }

        /// <summary>
        /// Each new body is paired with every earlier entry: with A and B listed, adding C ignores
        /// C–A and C–B. A repeated expiry of a listed body is skipped. Removing a body from the
        /// list does not turn its collisions back on.
        /// </summary>
        private void AddBodyToIgnoreCollisionList(IPlayerBody playerBody)
        {
            if (!bodiesForIgnoreCollision.Contains(playerBody))
            {
                foreach (var body in bodiesForIgnoreCollision)
                {
                    Physics2D.IgnoreCollision(playerBody.PhysicalBody.BodyCollider, body.PhysicalBody.BodyCollider);
                }
                bodiesForIgnoreCollision.Add(playerBody);
            }
        }

        private void RemoveBodyFromIgnoreCollisionList(IPlayerBody playerBody)
        {
            if (bodiesForIgnoreCollision.Contains(playerBody))
            {
                bodiesForIgnoreCollision.Remove(playerBody);
            }
        }
        /// <summary>
        /// A body counts as valid only when it is non-null and its Bolt entity is attached.
        /// </summary>
        private bool IsPlayerBodyValid(IPlayerBody playerBody)
        {
            return !ObjectExtension.IsNull(playerBody) && playerBody.Entity.isAttached;
        }
        
        private void PlayerBodyContainer_OnAdded(IPlayerBody playerBody)
        {
            playerBody.OnBodySingleLifeTimeExpiredClient += PlayerBody_OnBodySingleLifeTimeExpiredClient;
        }

        private void PlayerBodyContainer_OnRemoved(IPlayerBody playerBody)
        {
            // Bodies are removed once detached, so neither step checks validity: a detached body
            // left in the list would hand its destroyed collider to the next expired body.
            playerBody.OnBodySingleLifeTimeExpiredClient -= PlayerBody_OnBodySingleLifeTimeExpiredClient;

            RemoveBodyFromIgnoreCollisionList(playerBody);
        }

        private void PlayerBody_OnBodySingleLifeTimeExpiredClient(IPlayerBody playerBody)
        {
            if (!IsPlayerBodyValid(playerBody))
            {
                return;
            }
            
            AddBodyToIgnoreCollisionList(playerBody);
        }
    }
}
