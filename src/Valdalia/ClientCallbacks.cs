/*
 * Turns Bolt's global client callbacks into C# events that other systems can subscribe to.
 * Connection, disconnection and shutdown are forwarded unchanged. Gaining control of an entity is
 * reported only when that entity carries a ValdaliaPlayer.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public class ClientCallbacks : Bolt.GlobalEventListener, IClientCallbacks
    {
        public event Action<ValdaliaPlayer> OnPlayerStarted;
        public event Action<BoltConnection> OnConnected;
        public event Action<BoltConnection> OnDisconnected;
        public event Action OnBoltShutdownBegin;

        private const string Tag = "ClientCallbacks";

        public override void ControlOfEntityGained(BoltEntity entity)
        {
            // Control can be granted over entities that are not players. Those return null here
            // and raise no event.
            ValdaliaPlayer valdaliaPlayer = entity.gameObject.GetComponent<ValdaliaPlayer>();

            if (valdaliaPlayer != null)
            {
                BoltConsole.Write($"ControlOfEntityGained <Player>", Color.magenta);
                OnPlayerStarted?.Invoke(valdaliaPlayer);
            }
        }

        public override void Connected(BoltConnection connection)
        {
            GameLogger.Log($"ClientCallbacks, Connected");
            OnConnected?.Invoke(connection);
        }

        public override void Disconnected(BoltConnection connection)
        {
            GameLogger.Log($"ClientCallbacks, Disconnected");
            OnDisconnected?.Invoke(connection);
        }

        /// <summary>
        /// Subscribers are told before the base Bolt handling runs, so they still see the shutdown
        /// starting.
        /// </summary>
        public override void BoltShutdownBegin(Bolt.AddCallback registerDoneCallback)
        {
            GameLogger.Log($"ClientCallbacks, BoltShutdownBegin ");
            OnBoltShutdownBegin?.Invoke();
            base.BoltShutdownBegin(registerDoneCallback);
        }
    }
}
