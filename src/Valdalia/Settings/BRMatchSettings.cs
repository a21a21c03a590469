/*
 * Inspector asset with match size, time and score values. OnValidate keeps the countdown above the
 * fixed connection subtraction time.
 */
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "BRMatchSettings", menuName = "Settings/BR/MatchSettings")]
    public class BRMatchSettings : ScriptableObject
    {
        [Header("Match size settings")]
        [SerializeField] 
        private int minPlayers = 1;
        [SerializeField]
        private int maxPlayersCount = 10;
        [SerializeField]
        private int playersCountToStartMatch = 5;
        
        [Header("Time settings")]
        [SerializeField] 
        private int countdownTime = 15;
        [SerializeField] 
        private float timeToForceStart = 60f;

        [Header("Score settings")]
        [SerializeField] 
        private int maxScoreForGame = 1000;
        [SerializeField]
        private int additionScoreForFirstPlace = 150;

        /// <summary>
        /// This field has no SerializeField, so the inspector never shows it, and it keeps 6 unless
        /// this class changes it.
        /// </summary>
        private float subtrahendTimeToConnection = 6f;

        public int MinPlayerCount => minPlayers;
        public int MaxPlayerCount => maxPlayersCount;
        public int PlayersCountToStartMatch => playersCountToStartMatch;
        public int CountdownTime => countdownTime;
        public float TimeToForceStart => timeToForceStart;
        public float SubtrahendTimeToConnection => subtrahendTimeToConnection;
        public int MaxScoreForGame => maxScoreForGame;
        public int AdditionScoreForFirstPlace => additionScoreForFirstPlace;

        /// <summary>
        /// Unity calls OnValidate in the editor when the asset loads or an inspector value changes.
        /// For example, a countdownTime of 4 is below 6, so it becomes Ceil(6) + 1 = 7. A value of
        /// 6 or more is left as it is.
        /// </summary>
        private void OnValidate()
        {
            if(countdownTime < subtrahendTimeToConnection)
            {
                countdownTime = (int)Mathf.Ceil(subtrahendTimeToConnection) + 1;
            }
        }
    }
}
