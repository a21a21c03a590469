/*
 * Tells a player's client when its bodies start and stop taking damage, and about single hits.
 * Start and stop signals are reference-counted per player id, so several overlapping damage
 * sources produce one start event and one stop event. Events are created for the owning player's
 * connection, and players without a connection are skipped.
 */
using System.Collections.Generic;
using Bolt;
using UnityEngine;

namespace Valdalia
{
    public class PlayerDamageSignalizationSystemServer
    {
        /// <summary>
        /// Maps a player id to its number of active damage sources; an entry exists only while that
        /// count is above zero.
        /// </summary>
        private readonly Dictionary<int, int> playerIdsTakingDamageDict = new Dictionary<int, int>();
        private readonly PlayersContainer playersContainer;

        public PlayerDamageSignalizationSystemServer(PlayersContainer playersContainer)
        {
            this.playersContainer = playersContainer;
        }

        public void ApplySingleDamage(ApplySingleDamageSignalizationSignal applySingleDamageSignalizationSignal)
        {
            var playerBody = applySingleDamageSignalizationSignal.PlayerBody;
            if (playerBody == null)
            {
                return;
            }

            // Each body is mapped to its owner through the body's player id.
            ValdaliaPlayer valdaliaPlayer = playersContainer.GetPlayer(playerBody.PlayerId);
            if (valdaliaPlayer == null || valdaliaPlayer.Connection == null)
            {
                return;
            }

            SendApplySingleDamageSignalizationEvent(valdaliaPlayer.Connection);
        }

        public void StartDamage(StartDamageSignalizationSignal startDamageSignalizationSignal)
        {
            var playerBody = startDamageSignalizationSignal.PlayerBody;
            if (playerBody != null)
            {
                StartApplyDamageToPlayer(playerBody);
            }
        }

        public void StopDamage(StopDamageSignalizationSignal stopDamageSignalizationSignal)
        {
            var playerBody = stopDamageSignalizationSignal.PlayerBody;
            if (playerBody != null)
            {
                StopApplyDamageToPlayer(playerBody);
            }
        }

        private void StartApplyDamageToPlayer(IPlayerBody playerBody)
        {
            int playerBodyPlayerId = playerBody.PlayerId;
            ValdaliaPlayer valdaliaPlayer = playersContainer.GetPlayer(playerBodyPlayerId);
            // A start for a player without a connection is not counted, so the later stop for it
            // finds no entry and sends nothing.
            if (valdaliaPlayer != null && valdaliaPlayer.Connection != null)
            {
                // For example, two sources start: count 2, one start event. One stops: count 1,
                // nothing sent. The second stops: entry removed and one stop event sent.
                if (playerIdsTakingDamageDict.ContainsKey(playerBodyPlayerId))
                {
                    playerIdsTakingDamageDict[playerBodyPlayerId]++;
                }
                else
                {
                    playerIdsTakingDamageDict.Add(playerBodyPlayerId, 1);
                    SendStartDamageSignalizationEvent(valdaliaPlayer.Connection);
                }
            }
        }

        private void StopApplyDamageToPlayer(IPlayerBody playerBody)
        {
            int playerBodyPlayerId = playerBody.PlayerId;
            ValdaliaPlayer valdaliaPlayer = playersContainer.GetPlayer(playerBodyPlayerId);
            // A stop without a matching start is ignored rather than pushing the count below zero.
            if (valdaliaPlayer != null && valdaliaPlayer.Connection != null && playerIdsTakingDamageDict.ContainsKey(playerBodyPlayerId))
            {
                playerIdsTakingDamageDict[playerBodyPlayerId]--;
                if (playerIdsTakingDamageDict[playerBodyPlayerId] == 0)
                {
                    playerIdsTakingDamageDict.Remove(playerBodyPlayerId);
                    SendStopDamageSignalizationEvent(valdaliaPlayer.Connection);
                }
            }
        }

        private static void SendStartDamageSignalizationEvent(BoltConnection connection)
        {
            // Creating the event with a connection targets it at that client only.
            var startDamageSignalization = StartDamageSignalization.Create(connection);
            startDamageSignalization.Send();
        }

        private static void SendStopDamageSignalizationEvent(BoltConnection connection)
        {
            var stopDamageSignalization = StopDamageSignalization.Create(connection);
            stopDamageSignalization.Send();
        }

        private static void SendApplySingleDamageSignalizationEvent(BoltConnection connection)
        {
            // Single hits use the unreliable mode, so a lost one is not resent; start and stop use
            // the default mode.
            var applySingleDamageSignalization = ApplySingleDamageSignalization.Create(connection, ReliabilityModes.Unreliable);
            applySingleDamageSignalization.Send();
        }
    }
}
