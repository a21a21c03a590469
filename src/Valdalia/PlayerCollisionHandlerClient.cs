/*
 * Handles player-body trigger contacts on the client. After a body attaches, its enter and stay
 * callbacks route here. Entering a hideable object hides it, and a body under local control also
 * plays an eating sound. Staying on an item registers a local body with the item holder, and
 * staying on another player's body of near-equal size hands the body to the mass-equality system.
 * Item contacts are refreshed every physics step, and a body with no item contact for a whole step
 * leaves the item holder.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class PlayerCollisionHandlerClient : MonoBehaviour
    {
        /// <summary>
        /// Keyed by the body's hash code. Each entry counts the item contacts seen since the last
        /// pool update.
        /// </summary>
        private readonly Dictionary<int, BodyCollisionInfo> bodyCollisionInfos = new Dictionary<int, BodyCollisionInfo>();
        /// <summary>
        /// Scratch list of keys to drop, reused each FixedUpdate, because entries cannot be removed
        /// from a dictionary while it is being enumerated.
        /// </summary>
        private readonly List<int> lostCollision = new List<int>();
        
        private PlayerBodyItemHolderClient playerBodyItemHolder;
        private IMassEqualitySystemClient massEqualitySystemClient;

        private void Awake()
        {
            BoltConsole.Write($"PlayerCollisionHandlerClient Awake", Color.magenta);
        }

        private void FixedUpdate()
        {
            UpdateCollisionPool();
        }

        [Inject]
        public void Setup(PlayerBodyItemHolderClient playerBodyItemHolder,
            IMassEqualitySystemClient massEqualitySystemClient)
        {
            BoltConsole.Write($"PlayerCollisionHandlerClient Inject", Color.magenta);
            this.playerBodyItemHolder = playerBodyItemHolder;
            this.massEqualitySystemClient = massEqualitySystemClient;
        }

        public void AddBodyCallback(BodyAttachedSignal bodyAttachedSignal)
        {
            var body = bodyAttachedSignal.PlayerBody;
            body.PhysicalBody.SetTriggerEnterCallback(CollisionEnter);
            body.PhysicalBody.SetTriggerStayCallback(CollisionStay);
        }

        private void CollisionEnter(IPlayerBody playerBody, Collider2D collision)
        {
            var hide = collision.GetComponent<IHideble>();
            if(!ObjectExtension.IsNull(hide))
            {
                // The condition covers only the sound; the object is hidden whether or not the
                // body is controlled.
                if(playerBody.Entity.hasControl)
                SoundManager.Instance.Play(SoundType.SFX.FoodEating, playerBody.Entity.transform);
                
                hide.SetActiveObj(false);
            }
        }

        private void CollisionStay(IPlayerBody playerBody, Collider2D collision)
        {
            if (string.IsNullOrEmpty(collision.tag))
            {
                return;
            }

            // Item contacts count only for local bodies, while body-to-body checks run for any
            // body. A collider with an empty tag is ignored for both.
            if (playerBody.IsLocal && collision.CompareTag(GameTags.Item))
            {
                HandleItemCollision(playerBody, collision);
            }
            
            if (collision.CompareTag(GameTags.PlayerBody))
            {
                HandlePlayerBodyCollision(playerBody, collision);
            }
        }

        private void RemoveCollision(IPlayerBody playerBody)
        {
            playerBodyItemHolder.RemoveBody(playerBody);
        }
        
        /// <summary>
        /// A new entry starts at 1 so it survives its first pass. Each pass resets surviving counts
        /// to 0, and an entry still at 0 on the next pass had no item contact in between, so its
        /// body leaves the item holder. For example: stay → 1, pass → 0, no stay, pass → removed.
        /// </summary>
        private void UpdateCollisionPool()
        {
            foreach (var pair in bodyCollisionInfos)
            {
                if (pair.Value.ItemsCount == 0)
                {
                    RemoveCollision(pair.Value.PlayerBody);
                    lostCollision.Add(pair.Key);
                    continue;
                }

                pair.Value.ResetItemsCount();
            }

            foreach (var playerId in lostCollision)
            {
                bodyCollisionInfos.Remove(playerId);
            }

            lostCollision.Clear();
        }

        private void HandleItemCollision(IPlayerBody playerBody, Collider2D collider2d)
        {
            if (playerBody != null)
            {
                // Only the first contact registers the body with the item holder; later contacts
                // just raise the count.
                if (IsUniqueBody(playerBody))
                {
                    AddBodyCollision(playerBody);
                    playerBodyItemHolder.AddBody(playerBody);
                }
                else
                {
                    IncrementItemsCount(playerBody);
                }
            }
        }

        private bool IsUniqueBody(IPlayerBody playerBody)
        {
            var instanceId = playerBody.GetHashCode();
            return !bodyCollisionInfos.ContainsKey(instanceId);
        }
        
        private void AddBodyCollision(IPlayerBody playerBody)
        {
            var instanceId = playerBody.GetHashCode();
            var info = new BodyCollisionInfo(playerBody);
            bodyCollisionInfos.Add(instanceId, info);
        }

        private void IncrementItemsCount(IPlayerBody playerBody)
        {
            var instanceId = playerBody.GetHashCode();
            bodyCollisionInfos[instanceId].IncrementItemsCount();
        }
        
        private void HandlePlayerBodyCollision(IPlayerBody playerBody, Collider2D collider2d)
        {
            var enemyBody = collider2d.GetComponent<IPlayerBody>();
            if (!ObjectExtension.IsNull(enemyBody))
            {
                // Contacts between bodies of the same player are skipped. Only playerBody, the
                // body whose callback fired, is added, never the other body.
                if(!IsBodiesOfOnePlayer(playerBody, enemyBody)
                   && BodyIntersection.IsBodiesAlmostEquals(playerBody, enemyBody))
                {
                    massEqualitySystemClient.AddBody(playerBody);    
                }
            }
        }

        private bool IsBodiesOfOnePlayer(IPlayerBody firstBody, IPlayerBody secondBody)
        {
            return firstBody.PlayerId == secondBody.PlayerId;
        }

        private class BodyCollisionInfo
        {
            public IPlayerBody PlayerBody { get; }
            
            public int ItemsCount { get; private set; }

            public BodyCollisionInfo(IPlayerBody playerBody)
            {
                this.PlayerBody = playerBody;
                ItemsCount = 1;
            }

            public void IncrementItemsCount()
            {
                ItemsCount++;
            }

            public void ResetItemsCount()
            {
                ItemsCount = 0;
            }
        }
    }
}
