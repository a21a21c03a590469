/*
 * Moves human players' bodies on each physics step on the server. Prepare hooks handlers to the
 * PlayersContainer events. Those handlers keep a private list of non-NPC players. FixedTick, which
 * Zenject calls on each fixed step through IFixedTickable, passes every listed player and its
 * LastInput to BodyMoverPlayer.SimulateForPlayer. Reset unhooks the handlers and empties the list,
 * so Prepare must run before players join for them to be moved.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public  class BodyMoverPlayerSystem : IFixedTickable
    {
        private const string Tag = nameof(BodyMoverPlayerSystem);

        /// <summary>
        /// Only the container events add players here, so anyone already in PlayersContainer before
        /// Prepare is never simulated.
        /// </summary>
        private readonly List<ValdaliaPlayer> valdaliaPlayers = new List<ValdaliaPlayer>();

        private readonly BodyMoverPlayer bodyMoverPlayer;
        private readonly PlayersContainer playersContainer;

        public BodyMoverPlayerSystem(BodyMoverPlayer bodyMoverPlayer, PlayersContainer playersContainer)
        {
            this.bodyMoverPlayer = bodyMoverPlayer;
            this.playersContainer = playersContainer;
        }

        public void FixedTick()
        {
            // The loop skips null entries but does not remove them.
            for (var i = 0; i < valdaliaPlayers.Count; i++)
            {
                var valdaliaPlayer = valdaliaPlayers[i];
                if (valdaliaPlayer != null)
                {
                    bodyMoverPlayer.SimulateForPlayer(valdaliaPlayer, valdaliaPlayer.LastInput);
                }
            }
        }

        public void Prepare()
        {
            SubscribeToPlayersContainer();
        }

        /// <summary>
        /// After Reset, Prepare must be called again before any newly added player is tracked.
        /// </summary>
        public void Reset()
        {
            UnsubscribeToPlayersContainer();
            ResetFields();
        }

        private void SubscribeToPlayersContainer()
        {
            playersContainer.OnPlayerAdded += PlayersContainer_OnPlayerAdded;
            playersContainer.OnPlayerRemoved += PlayersContainer_OnPlayerRemoved;
        }

        private void UnsubscribeToPlayersContainer()
        {
            playersContainer.OnPlayerAdded -= PlayersContainer_OnPlayerAdded;
            playersContainer.OnPlayerRemoved -= PlayersContainer_OnPlayerRemoved;
        }

        private void ResetFields()
        {
            valdaliaPlayers.Clear();
        }

        private void PlayersContainer_OnPlayerAdded(ValdaliaPlayer valdaliaPlayer)
        {
            if (valdaliaPlayer != null)
            {
                // NPC players are filtered out on both add and remove, so only human players ever
                // enter the list.
                if (valdaliaPlayer.IsNpc == false)
                {
                    valdaliaPlayers.Add(valdaliaPlayer);
                }
            }
            else
            {
                GameLogger.Warning($"{Tag}: AddPlayer input parameter valdaliaPlayer is null");
            }
        }

        private void PlayersContainer_OnPlayerRemoved(ValdaliaPlayer valdaliaPlayer)
        {
            if (valdaliaPlayer != null)
            {
                if (valdaliaPlayer.IsNpc == false)
                {
                    valdaliaPlayers.Remove(valdaliaPlayer);
                }
            }
            else
            {
                GameLogger.Warning($"{Tag}: RemovePlayer input parameter valdaliaPlayer is null");
            }
        }
    }
}
