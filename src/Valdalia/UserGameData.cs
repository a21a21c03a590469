/*
 * One player's match statistics, in the form sent to the meta server and serialized by
 * Newtonsoft.Json under the JsonProperty names. The counters change only through the Increment and
 * Add methods, while score, place and zone death are overwritten by their setters.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Valdalia
{
    public class UserGameData
    {
        /// <summary>
        /// Mass accumulates as a float so fractions are not lost on each call: ten adds of 0.5 give
        /// 5, where truncating each add would give 0.
        /// </summary>
        private float totalMassCollectedFloat;

        [JsonProperty("userUID")]
        public string UserUID { get; }

        [JsonProperty("matchId")]
        public string MatchId { get; }

        [JsonProperty("score")]
        public int Score { get; private set; }

        /// <summary>
        /// Sent under the key pickUpCollect and counted by IncrementDropCollectedCount.
        /// </summary>
        [JsonProperty("pickUpCollect")]
        public int DropCollectedCount { get; private set; }

        [JsonProperty("split")]
        public int SplitCount { get; private set; }

        [JsonProperty("eatenPlayers")]
        public int EatenPlayersCount { get; private set; }

        [JsonProperty("place")]
        public int Place { get; private set; }

        /// <summary>
        /// Serialized truncated toward zero, so 4.7 becomes 4.
        /// </summary>
        [JsonProperty("totalMass")]
        public int TotalMassCollected { get { return (int)totalMassCollectedFloat; } }

        [JsonProperty("isDiedFromZone")]
        public bool IsDiedFromZone { get; private set; }

        /// <summary>
        /// Nullable so that "no bonus" is sent as null instead of -1.
        /// </summary>
        [JsonProperty("bonusId")]
        public int? BonusId { get; private set; }

        [JsonProperty("usedItemIds")]
        public List<int> PickUpUsedIds { get; private set; } = new List<int>();

        public UserGameData(string userUID, string matchId, int bonusId)
        {
            UserUID = userUID;
            MatchId = matchId;

            if(bonusId != -1)
            {
                BonusId = bonusId;
            }
        }

        public void SetScore(int score)
        {
            Score = score;
        }

        public void IncrementDropCollectedCount()
        {
            DropCollectedCount++;
        }

        public void IncrementSplitCount()
        {
            SplitCount++;
        }

        public void IncrementEatenPlayersCount()
        {
            EatenPlayersCount++;
        }

        public void SetPlace(int place)
        {
            Place = place;
        }

        public void AddTotalMassCollected(float totalMassCollected)
        {
            totalMassCollectedFloat += totalMassCollected;
        }

        public void SetPickUpIndexUsed(int pickUpIndex)
        {
            // Each pick-up number is listed once, however often it is used.
            if (!PickUpUsedIds.Contains(pickUpIndex))
            {
                PickUpUsedIds.Add(pickUpIndex);
            }
        }

        public void SetIsDiedFromZone(bool isDiedFromZone)
        {
            IsDiedFromZone = isDiedFromZone;
        }
    }
}
