/*
 * Keeps the client's copy of the four-row leaderboard and the local player's own row. Server
 * broadcasts replace all rows, and between broadcasts the local player's position and mass
 * callbacks patch the rows. Both paths raise OnLeaderboardUpdated with the local row and the
 * cached list, and a pushup is shown when the top player's id changes. Start must run before any
 * callback and Terminate after, because they build and tear down the list and subscriptions the
 * handlers use.
 */
using System;
using System.Collections.Generic;
using Valdalia.Networking;
using Valdalia.UI;
using Valdalia.UI.Settings;

namespace Valdalia
{
    public class LeaderboardClient : ILeaderboardClient
    {
        public event Action<LeaderboardCellInfo> OnLocalScoreUpdated;
        public event Action<LeaderboardCellInfo, List<LeaderboardCellInfo>> OnLeaderboardUpdated;
        public event Action<int> OnPlayersCountUpdated;

        public int NumberOfLeaderboardCells
        {
            get
            {
                // This must match the four places the server fills in each LeaderboardUpdateEvent,
                // since the loops below index the event arrays up to this count.
                return 4;
            }
        }

        private readonly PlayersContainer playersContainer;
        private readonly IPushupManager pushupManager;
        private readonly PushupTextSettings pushupTextSettings;

        /// <summary>
        /// Starts at 0, so the first top player with a nonzero id triggers a pushup.
        /// </summary>
        private int firstPlayerId;

        private ValdaliaPlayer localPlayer;
        private LeaderboardCellInfo localPlayerCellInfo;
        /// <summary>
        /// Subscribers to OnLeaderboardUpdated receive this same list instance, not a copy.
        /// </summary>
        private List<LeaderboardCellInfo> cachedLeaderboardCellInfos;

        public LeaderboardClient(PlayersContainer playersContainer, IPushupManager pushupManager, PushupTextSettings pushupTextSettings)
        {
            this.playersContainer = playersContainer;
            this.pushupManager = pushupManager;
            this.pushupTextSettings = pushupTextSettings;
        }

        public void Start()
        {
            // The list must exist before the server subscription is made, because that handler
            // writes into it.
            InitializeLeaderboardCellsArray();
            InitializeLocalPlayerActions();
            SubscribeOnServerEvents();
        }

        public void Terminate()
        {
            FinalizeLeaderboardCellsArray();
            FinalizeLocalPlayerActions();
            UnsubscribeFromServerEvents();
        }

        private void InitializeLocalPlayerActions()
        {
            localPlayer = playersContainer.GetLocalPlayer();
            localPlayerCellInfo = new LeaderboardCellInfo(localPlayer.UserData.Name);
            localPlayerCellInfo.SetPlayerId(localPlayer.UserData.Id);
            localPlayer.OnLeaderboardPositionChange += LocalPlayer_OnLeaderboardPositionChange;
            localPlayer.OnMassUpdated += LocalPlayer_OnMassUpdated;
        }

        private void FinalizeLocalPlayerActions()
        {
            localPlayer.OnLeaderboardPositionChange -= LocalPlayer_OnLeaderboardPositionChange;
            localPlayer.OnMassUpdated -= LocalPlayer_OnMassUpdated;

            localPlayer = null;
        }

        private void SubscribeOnServerEvents()
        {
            GameCallbacksClient.OnLeaderboardUpdateEvent += GameStateClientCallbacks_OnLeaderboardUpdateEvent;
        }

        private void UnsubscribeFromServerEvents()
        {
            GameCallbacksClient.OnLeaderboardUpdateEvent -= GameStateClientCallbacks_OnLeaderboardUpdateEvent;
        }

        private void InitializeLeaderboardCellsArray()
        {
            cachedLeaderboardCellInfos = new List<LeaderboardCellInfo>(NumberOfLeaderboardCells);

            for (int i = 0; i < NumberOfLeaderboardCells; i++)
            {
                // Four empty rows, each with position 0 and id -1, so indexing works before the
                // first broadcast arrives.
                cachedLeaderboardCellInfos.Add(new LeaderboardCellInfo(string.Empty));
            }
        }

        private void FinalizeLeaderboardCellsArray()
        {
            cachedLeaderboardCellInfos = null;
        }

        private void UpdateCellInfosArray(LeaderboardUpdateEventArgs eventArgs)
        {
            for (int i = 0; i < NumberOfLeaderboardCells; i++)
            {
                // Copy out, change, write back: the row is a struct, so setting fields on the copy
                // alone would leave the list unchanged.
                var cellInfo = cachedLeaderboardCellInfos[i];
                cellInfo.SetPosition(i + 1);
                // Names, Scores and PlayerIds must each hold at least NumberOfLeaderboardCells
                // entries.
                cellInfo.SetName(eventArgs.Names[i]);
                cellInfo.SetScore(eventArgs.Scores[i]);
                cellInfo.SetPlayerId(eventArgs.PlayerIds[i]);
                cachedLeaderboardCellInfos[i] = cellInfo;
            }
        }

        private void SendPushupIfFirstPlayerIdChanged(int playerId, string playerName)
        {
            if (firstPlayerId != playerId)
            {
                firstPlayerId = playerId;
                pushupManager.ShowPushup(playerName + " " + pushupTextSettings.LeaderTop);
            }
        }

        private bool IsLocalPlayerInTop(int position)
        {
            return position <= NumberOfLeaderboardCells;
        }

        private void ChangeLocalPositionInArray(int previousePosition, int newPosition)
        {
            // A position past the top four maps to the last row. For example, going from 6 to 2
            // gives indices 3 and 1, and going from 3 to 1 gives 2 and 0.
            int indexOfCurrentPlayerCellInfo = IsLocalPlayerInTop(previousePosition) ? (previousePosition - 1) : (NumberOfLeaderboardCells - 1);
            int indexOfNewPlayerCellInfo = IsLocalPlayerInTop(newPosition) ? (newPosition - 1) : (NumberOfLeaderboardCells - 1);

            // The local player's own row is inserted only when it climbs into the top four from
            // outside; otherwise the cached row at the old index is moved. So from 6 to 2 the last
            // row is dropped and the local row goes in at index 1.
            var currentCellInfo = !IsLocalPlayerInTop(previousePosition) && IsLocalPlayerInTop(newPosition)
                ? localPlayerCellInfo
                : cachedLeaderboardCellInfos[indexOfCurrentPlayerCellInfo];
            cachedLeaderboardCellInfos.RemoveAt(indexOfCurrentPlayerCellInfo);
            cachedLeaderboardCellInfos.Insert(indexOfNewPlayerCellInfo, currentCellInfo);
        }

        private void UpdateCellInfosArrayPlaces()
        {
            for (int i = 0; i < NumberOfLeaderboardCells; i++)
            {
                var item = cachedLeaderboardCellInfos[i];
                // Renumbers the rows 1 to 4 after the move so that positions follow list order.
                item.SetPosition(i + 1);
                cachedLeaderboardCellInfos[i] = item;
            }
        }

        private void UpdateLocalPlayerPosition(LeaderboardUpdateEventArgs leaderboardUpdateEventArgs)
        {
            int localPlayerId = localPlayerCellInfo.PlayerId;
            for (int i = 0; i < NumberOfLeaderboardCells; i++)
            {
                int currentEventArgsPlayerId = leaderboardUpdateEventArgs.PlayerIds[i];
                // If the local player is not among the four ids, its position keeps its last
                // value.
                if (currentEventArgsPlayerId == localPlayerId)
                {
                    localPlayerCellInfo.SetPosition(i + 1);
                    return;
                }
            }
        }

        private void LocalPlayer_OnMassUpdated(float mass)
        {
            localPlayerCellInfo.SetScore(mass);
            if (OnLocalScoreUpdated != null)
            {
                OnLocalScoreUpdated(localPlayerCellInfo);
            }
        }

        private void LocalPlayer_OnLeaderboardPositionChange(int position)
        {
            int previousPosition = localPlayerCellInfo.Position;
            localPlayerCellInfo.SetPosition(position);
            // Position 0 is the starting value from the constructor, so the first change only
            // records the position and does not reorder.
            if (previousPosition != 0)
            {
                ChangeLocalPositionInArray(previousPosition, position);
                UpdateCellInfosArrayPlaces();
                if (OnLeaderboardUpdated != null)
                {
                    OnLeaderboardUpdated(localPlayerCellInfo, cachedLeaderboardCellInfos);
                }
            }

            // Reaching first place triggers the pushup check without waiting for the next server
            // broadcast.
            if (position == 1)
            {
                SendPushupIfFirstPlayerIdChanged(localPlayerCellInfo.PlayerId, localPlayerCellInfo.Name);
            }
        }

        private void GameStateClientCallbacks_OnLeaderboardUpdateEvent(LeaderboardUpdateEventArgs leaderboardUpdateEventArgs)
        {
            UpdateCellInfosArray(leaderboardUpdateEventArgs);
            UpdateLocalPlayerPosition(leaderboardUpdateEventArgs);
            if (OnLeaderboardUpdated != null)
            {
                OnLeaderboardUpdated(localPlayerCellInfo, cachedLeaderboardCellInfos);
            }
            if (OnPlayersCountUpdated != null)
            {
                OnPlayersCountUpdated(leaderboardUpdateEventArgs.TotalPlayersCount);
            }
            // The pushup fires only when the top row's id differs from the last one seen.
            var firstCellInfo = cachedLeaderboardCellInfos.FirstItem();
            SendPushupIfFirstPlayerIdChanged(firstCellInfo.PlayerId, firstCellInfo.Name);
        }
    }
}
