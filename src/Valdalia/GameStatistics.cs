/*
 * Collects per-player match statistics and uploads them to the meta server. StartBRMatch records
 * the total player count and creates one UserGameData per real player, keyed by the player's
 * UserData.Id. The Set methods update those records during play, and SendPlayerStatisticToServer
 * uploads one record. Setters ignore Ids outside the started set, and getters return -1 for them.
 * EndBRMatch drops all records and must run before the next StartBRMatch.
 */
using Valdalia.Meta;
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public class GameStatistics : IGameStatistics
    {
        private readonly AchievementPickUpsContainer achievementPickUpsContainer;
        private readonly IMetaServer metaServer;
        private readonly BodySettings bodySettings;

        private BRMatchData brMatchData;
        /// <summary>
        /// Only the real players passed to StartBRMatch have entries here.
        /// </summary>
        private Dictionary<int, UserGameData> userGameDataDict = new Dictionary<int, UserGameData>();

        public GameStatistics(AchievementPickUpsContainer achievementPickUpsContainer, 
            IMetaServer metaServer,
            BodySettings bodySettings)
        {
            this.achievementPickUpsContainer = achievementPickUpsContainer;
            this.metaServer = metaServer;
            this.bodySettings = bodySettings;
        }
        
        /// <summary>
        /// Dictionary.Add throws on a repeated Id, so the dictionary must be empty (new or cleared
        /// by EndBRMatch) and the player Ids must be distinct.
        /// </summary>
        public void StartBRMatch(IList<ValdaliaPlayer> realPlayers, int allPlayersCount, string matchId)
        {
            var realPlayersCount = realPlayers.Count;

            brMatchData = new BRMatchData();
            brMatchData.SetTotalPlayersInGame(allPlayersCount);

            for (int i = 0; i < realPlayersCount; i++)
            {
                var player = realPlayers[i];

                var skinId = player.UserData.SkinId;
                var skinData = bodySettings.GetSkinBySkinId(skinId);
                // The skin's BonusId is passed on; UserGameData leaves BonusId null when it is -1.
                var bonusId = skinData.BonusId;

                var userGameData = new UserGameData(player.UserData.UserUID, matchId, bonusId);
                userGameDataDict.Add(player.UserData.Id, userGameData);
            }
        }

        public void EndBRMatch()
        {
            brMatchData = null;
            userGameDataDict.Clear();
        }

        public void SetPlayerSplitted(int playerId)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                userGameDataDict[playerId].IncrementSplitCount();
            }
        }

        public void SetPlayerEatBody(int playerId)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                userGameDataDict[playerId].IncrementEatenPlayersCount();
            }
        }

        public void SetPlayerPlace(int playerId, int place)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                userGameDataDict[playerId].SetPlace(place);
            }
        }

        /// <summary>
        /// -1 means no record. A recorded player who was never given a place reports 0, the int
        /// default.
        /// </summary>
        public int GetPlayerPlace(int playerId)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                return userGameDataDict[playerId].Place;
            }

            return -1;
        }

        public void SetPlayerScore(int playerId, int score)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                userGameDataDict[playerId].SetScore(score);
            }
        }

        public int GetPlayerScore(int playerId)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                return userGameDataDict[playerId].Score;
            }

            return -1;
        }

        /// <summary>
        /// The data is translated to its achievement enum number. Data not configured in the
        /// container gives -1 and is not recorded.
        /// </summary>
        public void SetPlayerUsedPickUp(int playerId, BaseObjectData pickUpData)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                var index = achievementPickUpsContainer.GetPickUpDataIndexNumber(pickUpData);
                if(index != -1)
                {
                    userGameDataDict[playerId].SetPickUpIndexUsed(index);
                }
            }
        }

        public void SetPlayerCollectDrop(int playerId)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                userGameDataDict[playerId].IncrementDropCollectedCount();
            }
        }

        public void SetPlayerCollectedMass(int playerId, float mass)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                // Mass is scaled by UIConstants.MagicMassMultiplayer before it is accumulated.
                userGameDataDict[playerId].AddTotalMassCollected(mass * UIConstants.MagicMassMultiplayer);
            }
        }

        /// <summary>
        /// Reads the match data created in StartBRMatch, so it holds only between StartBRMatch and
        /// EndBRMatch.
        /// </summary>
        public int GetTotalPlayersInGame()
        {
            return brMatchData.TotalPlayersInGame;
        }

        /// <summary>
        /// For an Id with no record, no upload is made and resultCallback is not called.
        /// </summary>
        public void SendPlayerStatisticToServer(int playerId, Action<bool> resultCallback)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                var userGameData = userGameDataDict[playerId];
                metaServer.UploadUserData(userGameData, resultCallback);
            }
        }

        public void SetIsPlayerDiedFromZone(int playerId, bool isDiedFromZone)
        {
            if (userGameDataDict.ContainsKey(playerId))
            {
                userGameDataDict[playerId].SetIsDiedFromZone(isDiedFromZone);
            }
        }
    }
}
