/*
 * Ranks the server's alive players by mass while active. Every second it writes each player's
 * 1-based rank into that player's networked state. Every three seconds it broadcasts the top four
 * names, masses and ids, plus the alive count, in an unreliable LeaderboardUpdateEvent.
 * StartLeaderboard and DestroyLeaderboard only switch this on and off and reset the timers.
 */
using Bolt;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class LeaderboardServer : ITickable
    {
        private const float SelfUpdateTime = 1f;
        private const float LeadersUpdateTime = 3f;

        private readonly PlayersContainer playersContainer;

        private bool isActive;
        private float updateSelfTimer;
        /// <summary>
        /// This holds a deferred LINQ query over cachedAlivePlayersList, not a sorted copy, so it
        /// sorts the list's current contents each time it is enumerated.
        /// </summary>
        private IOrderedEnumerable<ValdaliaPlayer> orderedPlayers;
        private int orderedPlayersCount;
        /// <summary>
        /// Starting at 2 makes the first broadcast come about 1 s after activation instead of 3 s.
        /// </summary>
        private float updateLeadersTimer = 2f;
        private List<ValdaliaPlayer> cachedAlivePlayersList = new List<ValdaliaPlayer>();

        public LeaderboardServer(PlayersContainer playersContainer)
        {
            this.playersContainer = playersContainer;
        }

        public void Tick()
        {
            if (!isActive)
            {
                return;
            }

            float deltaTime = Time.deltaTime;
            updateSelfTimer += deltaTime;
            updateLeadersTimer += deltaTime;
            bool isSortPlayersWasInThisTick = false;
            // Using >= and then zeroing the timer drops any overshoot past the second.
            if (updateSelfTimer >= SelfUpdateTime)
            {
                SortPlayers();
                UpdateSelfPosition();
                updateSelfTimer = 0;
                isSortPlayersWasInThisTick = true;
            }

            if (updateLeadersTimer >= LeadersUpdateTime)
            {
                // When both timers fire in the same tick, the list is not rebuilt twice.
                if (!isSortPlayersWasInThisTick)
                {
                    SortPlayers();
                }
                UpdateAllLiders();
                updateLeadersTimer = 0;
            }
        }

        public void StartLeaderboard()
        {
            isActive = true;
        }

        public void DestroyLeaderboard()
        {
            isActive = false;
            updateSelfTimer = 0;
            // The timer is zeroed here rather than set back to 2, so after a restart the first
            // broadcast waits the full 3 s.
            updateLeadersTimer = 0;
        }

        private void SortPlayers()
        {
            List<ValdaliaPlayer> allAlivePlayers = GetAllAlivePlayers();
            // OrderBy is a stable sort, so players with equal mass keep their container order.
            // Mass is read when the query is enumerated, not at this line.
            orderedPlayers = from valdaliaPlayer in allAlivePlayers
                             orderby valdaliaPlayer.PlayerData.Mass descending
                             select valdaliaPlayer;

            orderedPlayersCount = allAlivePlayers.Count;
        }

        private void UpdateSelfPosition()
        {
            int dataIndex = 1;
            foreach (ValdaliaPlayer player in orderedPlayers)
            {
                bool hasPlayer = player != null;
                if (hasPlayer)
                {
                    // Place 1 is the heaviest alive player. Dead players are not in the list, so
                    // they keep the last position written to them.
                    player.state.LeaderboardData.PlayerPosition = dataIndex;
                }
                dataIndex++;
            }
        }

        private void UpdateAllLiders()
        {
            // With no alive players no event is sent at all, and clients keep their last
            // leaderboard.
            if (orderedPlayersCount < 1)
            {
                return;
            }
            var leaderboardUpdateEvent = LeaderboardUpdateEvent.Create(ReliabilityModes.Unreliable);
            leaderboardUpdateEvent.FirstName = GetPlayerNameByLeaderboardPlace(0);
            leaderboardUpdateEvent.FirstScore = GetPlayerScoreByLeaderboardPlace(0);
            leaderboardUpdateEvent.FirstId = GetPlayerIdByLeaderboardPlace(0);

            leaderboardUpdateEvent.SecondName = GetPlayerNameByLeaderboardPlace(1);
            leaderboardUpdateEvent.SecondScore = GetPlayerScoreByLeaderboardPlace(1);
            leaderboardUpdateEvent.SecondId = GetPlayerIdByLeaderboardPlace(1);

            leaderboardUpdateEvent.ThirdName = GetPlayerNameByLeaderboardPlace(2);
            leaderboardUpdateEvent.ThirdScore = GetPlayerScoreByLeaderboardPlace(2);
            leaderboardUpdateEvent.ThirdId = GetPlayerIdByLeaderboardPlace(2);

            leaderboardUpdateEvent.FourthName = GetPlayerNameByLeaderboardPlace(3);
            leaderboardUpdateEvent.FourthScore = GetPlayerScoreByLeaderboardPlace(3);
            leaderboardUpdateEvent.FourthId = GetPlayerIdByLeaderboardPlace(3);

            // For example, with two alive players, places three and four carry an empty name,
            // score 0 and id -1, and TotalPlayersCount is 2.
            leaderboardUpdateEvent.TotalPlayersCount = orderedPlayersCount;
            leaderboardUpdateEvent.Send();
        }

        private string GetPlayerNameByLeaderboardPlace(int index)
        {
            if (orderedPlayersCount > index)
            {
                // ElementAt evaluates the ordered query again on every call, so each place reads
                // the masses as they are at that moment.
                var player = orderedPlayers.ElementAt(index);
                if (player != null)
                {
                    return player.UserData.Name;
                }
            }

            return string.Empty;
        }

        private float GetPlayerScoreByLeaderboardPlace(int index)
        {
            if (orderedPlayersCount > index)
            {
                var player = orderedPlayers.ElementAt(index);
                if (player != null)
                {
                    return player.PlayerData.Mass;
                }
            }

            return 0f;
        }

        private int GetPlayerIdByLeaderboardPlace(int index)
        {
            if (orderedPlayersCount > index)
            {
                var player = orderedPlayers.ElementAt(index);
                if (player != null)
                {
                    return player.UserData.Id;
                }
            }

            // -1 marks an empty place, the same value clients use for an empty row.
            return -1;
        }

        private List<ValdaliaPlayer> GetAllAlivePlayers()
        {
            cachedAlivePlayersList.Clear();
            var players = playersContainer.GetAllPlayers();
            foreach (var player in players)
            {
                if (!player.IsDead)
                {
                    cachedAlivePlayersList.Add(player);
                }
            }

            // The same list instance is reused and returned each time, so an earlier result
            // changes on the next call.
            return cachedAlivePlayersList;
        }
    }
}
