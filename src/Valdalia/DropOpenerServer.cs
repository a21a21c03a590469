/*
 * Times drop opening on the server. OpenDrop queues a drop with its open time scaled by the
 * player's effect factor and tells that player's client to start showing progress. Tick counts
 * each queued drop down by the frame time. When a drop passes zero, Tick spawns one or two random
 * items, credits the opener, opens the drop and dequeues it. RemoveDrop cancels a pending opening
 * and tells the given connection to stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class DropOpenerServer : ITickable
    {
        private const float MaxPercent = 100f;

        private readonly List<DropToOpen> dropsToOpens = new List<DropToOpen>();

        private readonly IGameStatistics gameStatistics;

        public DropOpenerServer(IGameStatistics gameStatistics)
        {           
            this.gameStatistics = gameStatistics;
        }

        public void Tick()
        {
            int dropsCount = dropsToOpens.Count;
            if (dropsCount > 0)
            {
                // Walking from the end lets RemoveAt take out the current entry without skipping
                // the next one.
                for (int i = dropsCount - 1; i >= 0; i--)
                {
                    DropToOpen dropToOpen = dropsToOpens[i];
                    dropToOpen.Time -= Time.deltaTime;
                    if (dropToOpen.Time < 0f)
                    {
                        IDropObject drop = dropToOpen.Drop;
                        // A drop that is gone before its timer ends is just dequeued, with no
                        // spawn or credit.
                        if (drop.IsNull())
                        {
                            dropsToOpens.RemoveAt(i);
                            continue;
                        }

                        DropData dropData = drop.DropData;
                        // ChanceDoubleDropItemSpawn is a percentage on 0–100. With 25, about one
                        // opening in four spawns two items, placed on either side of the drop by
                        // the offset.
                        if(UnityEngine.Random.Range(0f, MaxPercent) < dropData.ChanceDoubleDropItemSpawn)
                        {
                            SpawnRandomDropItem(dropData, drop.Position - dropData.DoublePositionOffsetBetweenPick);
                            SpawnRandomDropItem(dropData, drop.Position + dropData.DoublePositionOffsetBetweenPick);
                        }
                        else
                        {
                            SpawnRandomDropItem(dropData, drop.Position);
                        }

                        int playerIdWhoOpenedDrop = drop.GetPlayerIdWhoOpenedDrop();
                        // -1 means no opener is recorded, so no one is credited.
                        if(playerIdWhoOpenedDrop != -1)
                        {
                            gameStatistics.SetPlayerCollectDrop(playerIdWhoOpenedDrop);
                        }

                        drop.Open();
                        dropsToOpens.RemoveAt(i);
                    }
                }
            }
        }

        public void OpenDrop(ValdaliaPlayer player, IDropObject drop)
        {
            // E.g. OpenTime 3 with a factor of 0.5 gives 1.5 seconds.
            float openTime = drop.DropData.OpenTime * player.PlayerEffects.DropOpenTimeFactor;
            DropToOpen dropToOpen = new DropToOpen(drop, openTime);
            dropsToOpens.Add(dropToOpen);
            SendStartOpenDropEvent(player.Connection, openTime, drop.Enity);
        }

        public void RemoveDrop(BoltConnection connection, IDropObject drop)
        {
            if (drop.IsNull())
            {
                return;
            }

            for (int i = dropsToOpens.Count - 1; i >= 0; i--)
            {
                if (dropsToOpens[i].Drop == drop)
                {
                    // Only the last matching entry is removed and stopped; the method returns
                    // after the first match.
                    dropsToOpens.Remove(dropsToOpens[i]);
                    SendStopOpenDropEvent(connection, drop.Enity);
                    return;
                }
            }
        }

        private void SendStartOpenDropEvent(BoltConnection connection, float time, BoltEntity dropEntity)
        {
            DropStartOpenningEvent eventOpenDrop = DropStartOpenningEvent.Create(connection);
            eventOpenDrop.DropEntity = dropEntity;
            eventOpenDrop.OpenTime = time;
            eventOpenDrop.Send();
        }

        private void SendStopOpenDropEvent(BoltConnection connection, BoltEntity dropEntity)
        {
            DropStopOpenningEvent eventOpenDrop = DropStopOpenningEvent.Create(connection);
            eventOpenDrop.Entity = dropEntity;
            eventOpenDrop.Send();
        }

        private void SpawnRandomDropItem(DropData dropData, Vector2 position)
        {
            BaseSpawnableObjectData objectData = dropData.GetRandomDropObject();

            // A null pick is logged and nothing spawns.
            if (objectData == null)
            {
                GameLogger.Error("Can't get random object in drop");
                return;
            }

            LevelObjectSpawner.SpawnObject(objectData, position);
        }
    }
}
