/*
 * Registry of all players keyed by UserData.Id, with events for adding and removing. Real players
 * are those with a Connection and NPCs those without. The filtered getters build fresh lists on
 * every call, while the count methods loop over the values without allocating.
 * BodyMoverPlayerSystem subscribes to the events to track membership.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valdalia
{
    public class PlayersContainer
    {
        private readonly Dictionary<int, ValdaliaPlayer> playersContainer = new Dictionary<int, ValdaliaPlayer>();
        private ValdaliaPlayer localPlayer;
        
        public event Action<ValdaliaPlayer> OnPlayerAdded;
        public event Action<ValdaliaPlayer> OnPlayerRemoved;

        public int Count => playersContainer.Count;

        public void AddPlayer(PlayerConnectedSignal connectedSignal)
        {
            AddPlayer(connectedSignal.Player);
        }

        public void AddPlayer(ValdaliaPlayer player)
        {
            // Dictionary.Add throws ArgumentException for an id already present, so each id can be
            // added only once, and the event fires only after a successful add.
            playersContainer.Add(player.UserData.Id, player);

            // The most recently added local player becomes the one GetLocalPlayer returns. Removal
            // does not clear it.
            if (player.PlayerData.IsLocal)
            {
                localPlayer = playersContainer[player.UserData.Id];
            }

            OnPlayerAdded?.Invoke(player);
        }

        public ValdaliaPlayer GetPlayer(int playerId)
        {
            if (playersContainer.ContainsKey(playerId))
            {
                return playersContainer[playerId];
            }

            return null;
        }

        public ValdaliaPlayer GetLocalPlayer()
        {
            return localPlayer;
        }

        public ValdaliaPlayer PeekPlayer()
        {
            // First() throws InvalidOperationException when no players are registered.
            return playersContainer.Values.First();
        }

        public void RemovePlayer(PlayerDisconnectedSignal disconnectedSignal)
        {
            RemovePlayer(disconnectedSignal.Player);
        }

        public void RemovePlayer(ValdaliaPlayer player)
        {
            // Removing an unknown id is ignored and raises no event.
            if (playersContainer.ContainsKey(player.UserData.Id))
            {
                playersContainer.Remove(player.UserData.Id);
                OnPlayerRemoved?.Invoke(player);
            }
        }

        public IList<ValdaliaPlayer> GetAllPlayers()
        {
            return playersContainer.Values.ToList();
        }

        public List<ValdaliaPlayer> GetAllAlivePlayers()
        {
            return GetAllPlayers().Where(player => player.IsDead == false).ToList();
        }

        public List<ValdaliaPlayer> GetRealPlayers()
        {
            return GetAllPlayers().Where(player => player.Connection != null).ToList();
        }

        public List<ValdaliaPlayer> GetAllAliveRealPlayers()
        {
            return GetAllPlayers().Where(player => player.Connection != null && player.IsDead == false).ToList();
        }

        public List<ValdaliaPlayer> GetNpcPlayers()
        {
            return GetAllPlayers().Where(player => player.Connection == null).ToList();
        }
        
        /// <summary>
        /// Counts without allocating, unlike GetAllAlivePlayers().Count.
        /// </summary>
        public int GetAllAlivePlayersCount()
        {
            var count = 0;
            foreach (var player in playersContainer.Values)
            {
                if (player.IsDead == false)
                {
                    count++;
                }
            }

            return count;
        }
        
        /// <summary>
        /// Filters on IsNpc, whereas the list getters tell real players from NPCs by Connection.
        /// </summary>
        public int GetAllAliveRealPlayersCount()
        {
            var count = 0;
            foreach (var player in playersContainer.Values)
            {
                if (player.IsNpc == false && player.IsDead == false)
                {
                    count++;
                }
            }
            return count;
        }

        public int GetNpcPlayersCount()
        {
            var count = 0;
            foreach (var player in playersContainer.Values)
            {
                if (player.Connection == null)
                {
                    count++;
                }
            }

            return count;
        }
    }
}
