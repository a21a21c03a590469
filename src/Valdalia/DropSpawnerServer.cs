/*
 * Runs the server loop of timed supply drops. StartSpawnDrops works only on the server and only
 * once until stopped. Each cycle picks an area centre and a random drop point within the radius.
 * It then schedules two timers on the coroutine handler: an alert DropAlertTime before the spawn,
 * and the spawn itself. The spawn creates the drop and calls StartDropSpawn again for the next
 * cycle. StopSpawnDrops clears the flag and stops both pending timers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class DropSpawnerServer
    {
        private const string Tag = "DropSpawnerServer";

        /// <summary>
        /// Blocks a second loop from starting; it is reset only by StopSpawnDrops.
        /// </summary>
        private bool isSpawn;

        private System.Collections.IEnumerator dropSpawnRoutine;
        private System.Collections.IEnumerator dropAlertRoutine;

        private readonly DropData dropData;
        private readonly DropSpawnSettings dropSpawnSettings;

        private readonly CoroutineHandler coroutineHandler;

        private DropSpawnerServer(
            DropData dropData,
            DropSpawnSettings dropSpawnSettings,
            CoroutineHandler coroutineHandler)
        {
            this.dropData = dropData;
            this.dropSpawnSettings = dropSpawnSettings;
            this.coroutineHandler = coroutineHandler;
        }

        public void StartSpawnDrops()
        {
            if (BoltNetwork.IsServer)
            {
                if (!isSpawn)
                {
                    isSpawn = true;
                    StartDropSpawn();
                }
                else
                {
                    GameLogger.Warning("DropSpawnerServer: DropSpawn is running, attemt start new");
                }
            }
        }

        public void StopSpawnDrops()
        {
            isSpawn = false;
            StopRoutine(dropSpawnRoutine);
            StopRoutine(dropAlertRoutine);
        }

        private void StartDropSpawn()
        {
            Vector2 centerArea = LevelManager.GetRandomPositionForSpawn(dropSpawnSettings.DropRadius);
            // The drop point lies within DropRadius of the area centre; the alert sends both.
            Vector2 dropPosition = centerArea + UnityEngine.Random.insideUnitCircle * dropSpawnSettings.DropRadius;

            float spawnDelay = GetRandomSpawnDelay();

            // E.g. delay 30 + 5 random = 35 and alert time 5: the alert fires at 30 and the drop
            // spawns at 35, so the alert lasts exactly DropAlertTime.
            float alertTime = spawnDelay - dropSpawnSettings.DropAlertTime;
            dropAlertRoutine = coroutineHandler.StartTimer(alertTime,
                () =>
            {
                SendAlert(centerArea, dropSpawnSettings.DropAlertTime, dropSpawnSettings.DropRadius, dropPosition);
            });

            dropSpawnRoutine = coroutineHandler.StartTimer(spawnDelay,
            () =>
            {
                CreateDrop(dropPosition);
                // Each cycle overwrites both routine fields, so StopSpawnDrops always stops the
                // pending pair for the current cycle.
                StartDropSpawn();
            });
        }

        private void SendAlert(Vector2 dropAreaPosition, float dropAlertTime, float dropRadius, Vector2 dropPosition)
        {
            DropAlertEvent alertEvent = DropAlertEvent.Create();
            alertEvent.Position = dropAreaPosition;
            alertEvent.Time = dropAlertTime;
            alertEvent.Radius = dropRadius;
            alertEvent.DropPosition = dropPosition;
            alertEvent.Send();
        }

        private float GetRandomSpawnDelay()
        {
            // The delay is the base delay plus a random extra from 0 to
            // DropSpawnMaxAdditionalTime.
            return dropSpawnSettings.DropSpawnDelay + UnityEngine.Random.Range(0f, dropSpawnSettings.DropSpawnMaxAdditionalTime);
        }

        private void CreateDrop(Vector2 position)
        {          
            LevelObjectSpawner.SpawnObject(dropData, position);
        }

        private void StopRoutine(System.Collections.IEnumerator routine)
        {
            if(routine != null)
            {
                coroutineHandler.StopCoroutine(routine);
            }
        }
    }
}
