/*
 * Loads top-player lists for a cycle of leaderboards and reports them through events. The current
 * TopPlayersType also serves as an index into the TopPlayersLeaderboardInfo names, and next and
 * previous wrap around that list. Each load first raises OnLeaderboardLoaded with the three names.
 * It then raises OnCellsLoaded, either from a per-index cache or after a server request. Reset
 * empties the cache, so later loads ask the server again.
 */
using System;
using System.Collections.Generic;
using Valdalia.Meta;
using UnityEngine;
using Valdalia.UI.Popup;


namespace Valdalia
{
    public class TopPlayersLeaderboardLoader : ITopPlayersLeaderboardLoader
    {
        public event EventHandler<TopPlayersLeaderboardEventArgs> OnLeaderboardLoaded;
        public event Action<TopPlayer[]> OnCellsLoaded;

        /// <summary>
        /// Number of entries requested from the server for each leaderboard.
        /// </summary>
        private const int NumberOfCellsInTopPlayers = 15;
        private readonly Dictionary<int, TopPlayer[]> leaderboardsMap = new Dictionary<int, TopPlayer[]>();

        private readonly IMetaServer metaServer;
        private readonly TopPlayersLeaderboardInfo topPlayersLeaderboardInfo;
        private readonly IPopupFactory popupFactory;
        private readonly SocialDataHolder socialDataHolder;

        /// <summary>
        /// Cast to int for name indexes and cache keys, so TopPlayersType values must run from 0 to
        /// LeaderboardNamesCount - 1.
        /// </summary>
        private TopPlayersType currentTopPlayersType;

        private string CurrentLeaderboardName
        {
            get
            {
                var currentLeaderboardIndex = GetCurrentLeaderboardIndex();
                return topPlayersLeaderboardInfo.GetLeaderboardName(currentLeaderboardIndex);
            }
        }

        private string PreviousLeaderboardName
        {
            get
            {
                var previousLeaderboardIndex = GetPreviousLeaderboardIndex();
                return topPlayersLeaderboardInfo.GetLeaderboardName(previousLeaderboardIndex);
            }
        }

        private string NextLeaderboardName
        {
            get
            {
                var nextLeaderboardIndex = GetNextLeaderboardIndex();
                return topPlayersLeaderboardInfo.GetLeaderboardName(nextLeaderboardIndex);
            }
        }


        public TopPlayersLeaderboardLoader(IMetaServer metaServer, TopPlayersLeaderboardInfo topPlayersLeaderboardInfo, IPopupFactory popupFactory, SocialDataHolder socialDataHolder)
        {
            this.metaServer = metaServer;
            this.topPlayersLeaderboardInfo = topPlayersLeaderboardInfo;
            this.popupFactory = popupFactory;
            this.socialDataHolder = socialDataHolder;
        }

        /// <summary>
        /// Always starts from Daily, whatever was shown before.
        /// </summary>
        public void LoadFirstLeaderboard()
        {
            currentTopPlayersType = TopPlayersType.Daily;

            LoadLeaderboard();
        }

        public void LoadNextLeaderboard()
        {
            currentTopPlayersType = (TopPlayersType)GetNextLeaderboardIndex();

            LoadLeaderboard();
        }

        public void LoadPreviouseLeaderboard()
        {
            currentTopPlayersType = (TopPlayersType)GetPreviousLeaderboardIndex();

            LoadLeaderboard();
        }

        /// <summary>
        /// Clears only the cache; the current type is kept.
        /// </summary>
        public void Reset()
        {
            leaderboardsMap.Clear();
        }

        private void LoadLeaderboard()
        {
            // Labels go out before cells, even when the cells arrive later from the server.
            SendTopPlayersLabelsEvent();

            var currentLeaderboardIndex = GetCurrentLeaderboardIndex();

            if (leaderboardsMap.ContainsKey(currentLeaderboardIndex))
            {
                SendTopPlayersCellsEvent(leaderboardsMap[currentLeaderboardIndex]);
            }
            else
            {
                // The type is captured so a late response is cached under the leaderboard it was
                // requested for, even if the user has moved on.
                var cachedCurrentTopPlayersType = currentTopPlayersType;

                metaServer.LoadTopPlayers((response) =>
                {
                    if (response.IsSuccess)
                    {
                        LoadTopPlayersCallback(cachedCurrentTopPlayersType, response.TopPlayers);
                    }
                    else
                    {
                        // On failure nothing is cached or sent; a popup appears only when there is
                        // no internet connection.
                        CheckInternetConnection();
                    }

                }, currentTopPlayersType, socialDataHolder.Id, NumberOfCellsInTopPlayers);
            }
        }

        private void SendTopPlayersLabelsEvent()
        {
            var eventArgs = new TopPlayersLeaderboardEventArgs(CurrentLeaderboardName, PreviousLeaderboardName, NextLeaderboardName);
            OnLeaderboardLoaded?.Invoke(this, eventArgs);
        }

        private void SendTopPlayersCellsEvent(TopPlayer[] topPlayers)
        {
            OnCellsLoaded?.Invoke(topPlayers);
        }

        private void LoadTopPlayersCallback(TopPlayersType topPlayerType, TopPlayer[] topPlayersList)
        {
            // Indexer assignment overwrites, so two requests for the same type that both finish do
            // not throw.
            leaderboardsMap[(int)topPlayerType] = topPlayersList;

            // Cells are sent only if that leaderboard is still the current one.
            if (currentTopPlayersType == topPlayerType)
            {
                SendTopPlayersCellsEvent(topPlayersList);
            }
        }

        public void CheckInternetConnection()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // The popup's action re-runs LoadLeaderboard for whichever leaderboard is current
                // at that time.
                popupFactory.CreateNoInternetConnectionPopup(LoadLeaderboard);
            }
        }
        
        private int GetCurrentLeaderboardIndex()
        {
            return (int)currentTopPlayersType;
        }

        private int GetNextLeaderboardIndex()
        {
            var leaderboardNamesCount = topPlayersLeaderboardInfo.LeaderboardNamesCount;
            var currentLeaderboardIndex = GetCurrentLeaderboardIndex();


            // Example with 3 names: index 2 gives 0, and index 1 gives 2.
            return currentLeaderboardIndex == leaderboardNamesCount - 1 ? 0 : currentLeaderboardIndex + 1;
        }

        private int GetPreviousLeaderboardIndex()
        {
            var leaderboardNamesCount = topPlayersLeaderboardInfo.LeaderboardNamesCount;
            var currentLeaderboardIndex = GetCurrentLeaderboardIndex();

            // Example with 3 names: index 0 gives 2, and index 1 gives 0.
            return currentLeaderboardIndex == 0 ? leaderboardNamesCount - 1 : currentLeaderboardIndex - 1;
        }
    }
}
