/*
 * Updates achievements from DTOs, optionally checked against a cache it can create and delete, and
 * reports newly unlocked achievements by id.
 */
using System;
using Valdalia.Meta;

namespace Valdalia
{
    public interface IAchievementLoader
    {
        event Action<int> OnNewAchievementsUnlocked;

        event Action OnAchievementsUpdated;

        int IdOfNewUnlockedAchievement { get; }

        void UpdateAchievements(AchievementDTO[] achievements, bool isNeedCheckWithCache = false);

        void CreateCachedAchievements();

        void DeleteCachedAchievements();

        void ResetIdOfNewUnlockedAchievement();
    }
}
