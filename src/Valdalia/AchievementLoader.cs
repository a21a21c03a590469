/*
 * Applies server achievement state to the AchievementData objects in the holder and reports what
 * changed. The constructor attaches a handler to the OnComplete event of every AchievementData.
 * That handler counts callbacks and remembers the first completed id. UpdateAchievements copies
 * each DTO onto its data, then reports the count through OnNewAchievementsUnlocked and raises
 * OnAchievementsUpdated. A progress snapshot can be taken with CreateCachedAchievements so that a
 * later update, with isNeedCheckWithCache set, logs analytics for achievements whose progress
 * moved. DeleteCachedAchievements clears that snapshot.
 */
using System;
using System.Collections.Generic;
using Valdalia.Analytics;
using Valdalia.Meta;

using UnityEngine;

namespace Valdalia
{
    public class AchievementLoader : IAchievementLoader
    {
        private readonly IAnalyticsSystem analyticsSystem;
        private readonly AchievementHolder achievementHolder;

        /// <summary>
        /// Counts OnComplete callbacks since the last CheckUnlockedAchievements, which sets it back
        /// to zero whether or not it raised the event.
        /// </summary>
        private int numberOfSkinsUnlocked;
        /// <summary>
        /// Progress by achievement id, filled by CreateCachedAchievements. Dictionary.Add throws on
        /// an id that is already present, so DeleteCachedAchievements must run before a second
        /// snapshot.
        /// </summary>
        private Dictionary<int, int> cachedAchievementDict = new Dictionary<int, int>();

        public event Action<int> OnNewAchievementsUnlocked;
        public event Action OnAchievementsUpdated;

        /// <summary>
        /// Only the first completion since the last reset is kept here; -1 means none is pending.
        /// </summary>
        public int IdOfNewUnlockedAchievement { get; private set; } = -1;

        public AchievementLoader(IAnalyticsSystem analyticsSystem, AchievementHolder achievementHolder)
        {
            this.analyticsSystem = analyticsSystem;
            this.achievementHolder = achievementHolder;
            // The holder must already return its data array here, because a null array throws on
            // Length.
            SubscribeOnAchievementsCallbacks();
        }

        public void UpdateAchievements(AchievementDTO[] achievements, bool isNeedCheckWithCache = false)
        {
            for (int i = 0, len = achievements.Length; i < len; i++)
            {
                var achievementDTO = achievements[i];
                int DTOId = achievementDTO.Id;

                // Ids with no local data skip the progress update.
                var achievementData = achievementHolder.GetAchievementDataById(DTOId);

                if (achievementData != null)
                {
                    achievementData.SetProgress
                    (
                        achievementDTO.CurrentProgress,
                        achievementDTO.TargetProgress
                    );

                    achievementData.SetIsComplete(achievementDTO.IsEnabled);
                    achievementData.SetIsHidden(achievementDTO.IsHidden);
                }

                // Only ids present in the snapshot are compared. For example, cached 3 and
                // incoming 5 logs an event, and the values logged are read back from
                // achievementData after SetProgress.
                if (isNeedCheckWithCache && cachedAchievementDict.ContainsKey(DTOId) &&
                    cachedAchievementDict[DTOId] != achievementDTO.CurrentProgress)
                {
                    analyticsSystem.LogUnlockedAchievementEvent
                    (
                        achievementData.AchievementHeaderText, 
                        achievementData.CurrentProgress, 
                        achievementData.IsComplete
                    );
                }
            }

            // Runs after the loop, so callbacks received during the whole batch are reported in
            // one call before listeners get OnAchievementsUpdated.
            CheckUnlockedAchievements();
            OnAchievementsUpdated?.Invoke();
        }

        public void CreateCachedAchievements()
        {
            var achievementsData = achievementHolder.GetAllAchievementsData();

            // A null array leaves the cache unchanged.
            if (achievementsData == null)
            {
                return;
            }

            for (int i = 0, len = achievementsData.Length; i < len; i++)
            {
                var achievementData = achievementsData[i];

                cachedAchievementDict.Add(achievementData.AchievementId, achievementData.CurrentProgress);
            }
        }

        public void DeleteCachedAchievements()
        {
            cachedAchievementDict.Clear();
        }

        public void ResetIdOfNewUnlockedAchievement()
        {
            IdOfNewUnlockedAchievement = -1;
        }

        private void SubscribeOnAchievementsCallbacks()
        {
            AchievementData[] achievementsData = achievementHolder.GetAllAchievementsData();

            for (int i = 0, len = achievementsData.Length; i < len; i++)
            {
                achievementsData[i].OnComplete += AchievementInfo_OnComplete;
            }
        }

        private void CheckUnlockedAchievements()
        {
            if (numberOfSkinsUnlocked > 0)
            {
                OnNewAchievementsUnlocked?.Invoke(numberOfSkinsUnlocked);
            }

            numberOfSkinsUnlocked = 0;
        }

        private void AchievementInfo_OnComplete(int achievementId)
        {
            // Keeps only the first id. For example, completions 7 then 9 leave 7 stored until
            // ResetIdOfNewUnlockedAchievement, while the counter reaches 2.
            if (IdOfNewUnlockedAchievement == -1)
            {
                IdOfNewUnlockedAchievement = achievementId;
            }

            numberOfSkinsUnlocked++;
        }
    }
}
