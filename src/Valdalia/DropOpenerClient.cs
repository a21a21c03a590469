/*
 * Shows a progress bar over a drop on the client while it is being opened. The start event adds a
 * timer component and a moving bar image to the drop the first time, then restarts the timer with
 * the open time sent by the server. The stop event halts it. The constructor subscribes to static
 * callbacks, and Dispose removes them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Valdalia.Networking;

namespace Valdalia
{
    public class DropOpenerClient : IDisposable
    {
        private readonly DropClientAsset dropSettings;

        private DropOpenerClient(DropClientAsset dropSettings)
        {
            this.dropSettings = dropSettings;
            GameCallbacksClient.OnDropStartOpenningEvent += GameStateClientCallbacks_OnDropStartOpenningEvent;
            GameCallbacksClient.OnDropStopOpenningEvent += GameStateClientCallbacks_OnDropStopOpenningEvent;
        }

        public void Dispose()
        {
            GameCallbacksClient.OnDropStartOpenningEvent -= GameStateClientCallbacks_OnDropStartOpenningEvent;
            GameCallbacksClient.OnDropStopOpenningEvent -= GameStateClientCallbacks_OnDropStopOpenningEvent;
        }

        private void GameStateClientCallbacks_OnDropStartOpenningEvent(float openTime, BoltEntity dropEntity)
        {
            if (dropEntity != null)
            {
                GameObject dropObj = dropEntity.gameObject;
                DropOpenTimer dropTimer = dropObj.GetComponent<DropOpenTimer>();
                // The timer and its bar are created once per drop object and reused for later
                // openings.
                if (dropTimer == null)
                {
                    dropTimer = dropObj.AddComponent<DropOpenTimer>();
                    Image movingObj = UnityEngine.Object.Instantiate(dropSettings.MovingBarImage, dropObj.transform);
                    dropTimer.SetMovingImage(movingObj);
                }
                
                // Runs every time, so a new start event restarts a timer that is already running.
                dropTimer.StartTimer(openTime);
            }
        }

        private void GameStateClientCallbacks_OnDropStopOpenningEvent(BoltEntity entity)
        {
            // A stop event without an entity is ignored.
            if (entity == null)
            {
                return;
            }

            DropOpenTimer dropCollector = entity.GetComponent<DropOpenTimer>();
            // Drops that never got a start event have no timer, so there is nothing to stop.
            if (dropCollector != null)
            {
                dropCollector.StopTimer();
            }
        }
    }
}
