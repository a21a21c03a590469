/*
 * Decides whether a skin can be used, and looks up the achievement and the bonus tied to it by id.
 */
using UnityEngine;

namespace Valdalia.Skin
{
    public class SkinLockHelper : ISkinLockHelper
    {
        private readonly AchievementHolder achievementHolder;
        private readonly BonusHolder bonusHolder;

        public SkinLockHelper(AchievementHolder achievementHolder, BonusHolder bonusHolder)
        {
            this.achievementHolder = achievementHolder;
            this.bonusHolder = bonusHolder;
        }

        public bool IsSkinAvailable(SkinData data)
        {
            if (data == null)
            {
                return false;
            }

            // A skin is available when its bonus has plays left or its achievement is not locked;
            // null data is never available.
            return GetBonusCount(data.BonusId) > 0 || !IsAchievementLocked(data.AchievementId);
        }

        public AchievementData GetAchievement(SkinData data)
        {
            return data != null ? achievementHolder.GetAchievementDataById(data.AchievementId) : null;
        }

        public BonusData GetBonus(SkinData data)
        {
            return data != null ? bonusHolder.GetBonusDataById(data.BonusId) : null;
        }

        private bool IsAchievementLocked(int achievementId)
        {
            // An id of -1 counts as unlocked; an unknown id or an incomplete achievement counts as
            // locked.
            if (achievementId == -1)
            {
                return false;
            }

            var achievement = achievementHolder.GetAchievementDataById(achievementId);

            return achievement == null || !achievement.IsComplete;
        }

        private int GetBonusCount(int bonusId)
        {
            var bonus = bonusHolder.GetBonusDataById(bonusId);
            // A missing bonus counts as zero plays.
            return bonus != null ? bonus.LeftPlayCount : 0;
        }
    }
}
