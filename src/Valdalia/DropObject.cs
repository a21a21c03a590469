/*
 * Spawned drop that expires after DropData.LifeTime seconds and records which players' bodies are
 * inside its trigger. SetData resets the countdown from the data, Update removes the drop once the
 * countdown goes negative, and Open marks the drop opened before removing it.
 * GetPlayerIdWhoOpenedDrop reports the earliest-entered player who is still inside.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class DropObject : BaseSpawnableObject, IDropObject
    {
        private float lifeTime;
        private BoltEntity enity;
        /// <summary>
        /// Ids are kept in entry order without duplicates, so the first item is the earliest entry
        /// among players still inside.
        /// </summary>
        private List<int> playersIdInCollision = new List<int>();


        public bool IsOpen { get; private set; }
        public Vector2 Position => transform.localPosition;
        public DropData DropData => spawnableObjectData as DropData;

        public BoltEntity Enity
        {
            get
            {
                // The BoltEntity is looked up on first use and then cached.
                if (enity == null)
                {
                    enity = GetComponent<BoltEntity>();
                }
                
                return enity;
            }
        }



        private void Update()
        {
            lifeTime -= Time.deltaTime;

            // lifeTime starts at 0, so SetData must run before the first Update or the drop is
            // removed at once.
            if (lifeTime < 0)
            {
                Remove();
            }
        }


        private void OnTriggerEnter2D(Collider2D collision)
        {
            var playerBody = collision.GetComponent<IPlayerBody>();
            if (playerBody.IsNull())
            {
                return;
            }

            if (playersIdInCollision.Contains(playerBody.PlayerId) == false)
            {
                playersIdInCollision.Add(playerBody.PlayerId);
            }
        }


        private void OnTriggerExit2D(Collider2D collision)
        {
            var playerBody = collision.GetComponent<IPlayerBody>();
            if (playerBody.IsNull())
            {
                return;
            }

            if (playersIdInCollision.Contains(playerBody.PlayerId))
            {
                playersIdInCollision.Remove(playerBody.PlayerId);
            }
        }


        public void Open()
        {
            IsOpen = true;
            Remove();
        }


        public override void SetData(ISpawnableObjectData spawnableObjectData)
        {
            base.SetData(spawnableObjectData);

            lifeTime = DropData.LifeTime;
        }


        public int GetPlayerIdWhoOpenedDrop()
        {
            if (playersIdInCollision.Count > 0)
            {
                return playersIdInCollision.FirstItem();
            }

            // -1 means no player body is inside the trigger.
            return -1;
        }
    }
}
