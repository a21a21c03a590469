/*
 * Tracks which player bodies are inside this object's 2D trigger. When the object is destroyed
 * while the local player is still recorded, it calls OnLocalPlayerPickUpedItemActions so
 * subclasses can react. Entries are keyed by player id, each holding that player's bodies, and
 * exits are removed one frame late by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public abstract class UIPointerObjectHelperBase : MonoBehaviour
    {
        /// <summary>
        /// One id can hold several bodies, and the id stays in the dictionary while at least one of
        /// them is recorded.
        /// </summary>
        private readonly Dictionary<int, List<IPlayerBody>> touchedPlayerIds = new Dictionary<int, List<IPlayerBody>>();
        
        private PlayersContainer playersContainer;

        [Inject]
        public void Construct(PlayersContainer playersContainer)
        {
            this.playersContainer = playersContainer;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            var playerBody = collision.GetComponent<IPlayerBody>();
            
            if (playerBody.IsNull())
            {
                return;
            }
            
            int playerId = playerBody.PlayerId;
            
            // A repeated enter by the same body adds it again, and the List.Remove on exit removes
            // only one copy.
            if (!touchedPlayerIds.ContainsKey(playerId))
            {
                touchedPlayerIds.Add(playerId, new List<IPlayerBody> {playerBody});
                return;
            }
            
            touchedPlayerIds[playerId].Add(playerBody);
        }
        
        private void OnTriggerExit2D(Collider2D collision)
        {
            // Removal waits a frame, so an exit in the same frame as the object's destruction
            // leaves the id in place for OnDestroy, where StopAllCoroutines drops the pending
            // removal.
            StartCoroutine(RemoveBodyWithDelay(collision));
        }

        private void OnDestroy()
        {
            // Only the local player's id is checked; other players touching the object trigger
            // nothing.
            ValdaliaPlayer valdaliaPlayer = playersContainer.GetLocalPlayer();

            if (valdaliaPlayer != null)
            {
                int playerId = valdaliaPlayer.UserData.Id;
            
                if (touchedPlayerIds.ContainsKey(playerId))
                {
                    OnLocalPlayerPickUpedItemActions();
                }
            }
            
            StopAllCoroutines();
        }

        /// <summary>
        /// Empty by default; subclasses override it to raise their own events.
        /// </summary>
        protected virtual void OnLocalPlayerPickUpedItemActions()
        {
        }

        private IEnumerator RemoveBodyWithDelay(Collider2D collision)
        {
            // The body is read before the one-frame wait, as it may be destroyed during it and
            // must still leave the record.
            var playerBody = collision.GetComponent<IPlayerBody>();
            
            if (playerBody.IsNull())
            {
                yield break;
            }
            
            int playerId = playerBody.PlayerId;

            yield return null;
            
            if (touchedPlayerIds.ContainsKey(playerId))
            {
                List<IPlayerBody> listToRemove = touchedPlayerIds[playerId];
                listToRemove.Remove(playerBody);

                if (listToRemove.Count == 0)
                {
                    touchedPlayerIds.Remove(playerId);
                }
            }
        }
    }
}
