/*
 * Relays BR match network events received on a client to static C# events. The attribute makes
 * Bolt create this listener only in client mode, and Bolt calls the OnEvent overload matching each
 * received event type. Each override copies fields from the Bolt event into the matching static
 * event, and raising an event with no subscribers does nothing.
 */
using System;
using Bolt;
using UnityEngine;

namespace Valdalia.Networking
{
    [BoltGlobalBehaviour(BoltNetworkModes.Client)]
    public class BRCallbacksClient : GlobalEventListener
    {
        /// <summary>
        /// These events are static, so subscriptions are not tied to this listener's lifetime.
        /// </summary>
        public static event Action<int> OnLobbyStartCountdown;

        public static event Action OnMatchStarted;

        public static event Action<int> OnBRServerUpdatePlayersReady;

        public static event Action<Vector2> OnServerInitializedBRZoneManager;

        public static event Action<BRSetWaitingForZoneMovingStateArgs> OnServerSetWaitingForZoneMovingState;

        public static event Action<float> OnServerSetMovingZoneState;

        public static event Action<Vector2, float> OnServerSetBRZoneForReconnectedPlayer;

        public static event Action<BRGameOverArgs> OnBRGameOver;

        public override void OnEvent(LobbyStartCountdown evnt)
        {
            OnLobbyStartCountdown?.Invoke(evnt.Time);
        }

        public override void OnEvent(LobbyStartMatch evnt)
        {
            OnMatchStarted?.Invoke();
        }

        public override void OnEvent(OnServerInitializedBRZoneManager evnt)
        {
            OnServerInitializedBRZoneManager?.Invoke(evnt.ZoneSize);
        }

        public override void OnEvent(OnServerSetWaitingForZoneMovingState evnt)
        {
            // The four zone-waiting fields are bundled into one args object in this order: new
            // centre, new radius, time until movement starts, zone number.
            var eventArgs = new BRSetWaitingForZoneMovingStateArgs(
                evnt.NewCenter,
                evnt.NewRadius,
                evnt.TimeToStartMovingZone,
                evnt.ZoneNumber);
            OnServerSetWaitingForZoneMovingState?.Invoke(eventArgs);
        }

        public override void OnEvent(OnServerSetMovingZoneState evnt)
        {
            OnServerSetMovingZoneState?.Invoke(evnt.TimeOfMovingZone);
        }

        public override void OnEvent(BRServerUpdatePlayersReady evnt)
        {
            OnBRServerUpdatePlayersReady?.Invoke(evnt.PlayerReadyCount);
        }

        public override void OnEvent(BRPlayerGameOver evnt)
        {
            // Game-over data is packed into one args object: place, whether killed by a player,
            // killer name, total players and score.
            var eventArgs = new BRGameOverArgs(evnt.Place, evnt.IsDeadByPlayer, evnt.PlayerKillerName,
                evnt.TotalPlayersInGame, evnt.Score);
            OnBRGameOver?.Invoke(eventArgs);
        }

        public override void OnEvent(OnServerSetBRZoneForReconnectedPlayer evnt)
        {
            // Delivers the zone's current centre and radius to a player who has reconnected.
            OnServerSetBRZoneForReconnectedPlayer?.Invoke(evnt.CurrentCenter, evnt.CurrentRadius);
        }
    }
}
