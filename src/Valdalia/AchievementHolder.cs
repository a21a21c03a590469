/*
 * Indexes the configured AchievementData assets by their id for lookup. The map is built in Awake
 * from the serialized array. Lookups go through GetAchievementDataById, while
 * GetAllAchievementsData returns the serialized array itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "AchievementHolder", menuName = "Settings/Achievements/AchievementHolder")]
    public class AchievementHolder : ScriptableObject
    {
        private const string Tag = nameof(AchievementHolder);

        [Header("Settings")] [SerializeField] private AchievementData[] achievementsData;

        /// <summary>
        /// Filled only by GenerateAchievementMap; until then, or when the array is null, lookups
        /// find nothing and log a warning.
        /// </summary>
        private Dictionary<int, AchievementData> achievementMap = new Dictionary<int, AchievementData>();

        private void Awake()
        {
            GenerateAchievementMap();
        }

        public AchievementData GetAchievementDataById(int achievementId)
        {
            // -1 is the default id in AchievementData, so it returns null without logging.
            if (achievementId == -1)
            {
                return null;
            }
            if (achievementMap.ContainsKey(achievementId))
            {
                return achievementMap[achievementId];
            }

            GameLogger.Warning($"{Tag}, GetAchievementDataById: There is no achievement with id <{achievementId}>! Check it!");
            return null;
        }

        public AchievementData[] GetAllAchievementsData()
        {
            return achievementsData;
        }

        private void GenerateAchievementMap()
        {
            if (achievementsData == null)
            {
                return;
            }

            achievementMap.Clear();
            for (int i = 0, count = achievementsData.Length; i < count; i++)
            {
                var achievementData = achievementsData[i];
                // Dictionary.Add throws on a repeated AchievementId, so ids in the array must be
                // unique.
                achievementMap.Add(achievementData.AchievementId, achievementData);
            }
        }
    }
}
