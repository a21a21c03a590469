/*
 * Keeps an ordered list of leaderboard name keys and returns the localized text for one by index.
 * An index at or past the end gives an empty string.
 */
using System.Collections.Generic;
using UnityEngine;
using Valdalia.Localization;

    [CreateAssetMenu(fileName = "TopPlayersLeaderboardInfo", menuName = "Data/TopPlayersLeaderboardInfo")]
    public class TopPlayersLeaderboardInfo : ScriptableObject
    {
        public int LeaderboardNamesCount
        {
            get
            {
                return leaderboardNames.Count;
            }
        }

        [SerializeField]
        private List<string> leaderboardNames = new List<string>();

        public string GetLeaderboardName(int index)
        {
            if (leaderboardNames.Count > index)
            {
                return LocalizationDataBase.Instance.GetValueByKey(leaderboardNames[index]);
            }

            return string.Empty;
        }
    }
