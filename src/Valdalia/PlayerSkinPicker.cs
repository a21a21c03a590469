/*
 * Keeps the list of skins the player may use and applies one of them, saving its id and raising
 * OnSkinChanged, or raising OnNoneSkinChosen when no skin applies. A skin counts as unlocked when
 * no achievement data is found for it, when its achievement is complete, or when its bonus is
 * enabled. The list is refreshed from BodySettings, AchievementHolder and BonusHolder before each
 * selection by id. Next and previous wrap around the unlocked list. Applying a skin also marks its
 * achievement or bonus unlock animation as shown in GamePrefs, so the args flag is true only the
 * first time.
 */
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public class PlayerSkinPicker : IPlayerSkinPicker
    {
        public event Action<PlayerSkinSelectedEventArgs> OnSkinChanged;
        public event Action OnNoneSkinChosen;

        /// <summary>
        /// Order follows GetAllSkins for skins added in the same refresh, but a skin that unlocks
        /// again is appended at the end.
        /// </summary>
        private readonly List<SkinData> unlockedSkinsData = new List<SkinData>();

        private int currentSkinId;
        /// <summary>
        /// Index into unlockedSkinsData of the last applied skin, and the base that ChooseNextSkin
        /// and ChoosePreviousSkin step from.
        /// </summary>
        private int currentSkinIndex;

        private readonly BodySettings bodySettings;
        private readonly SavedPlayerData savedPlayerData;
        private readonly IAchievementLoader achievementLoader;
        private readonly AchievementHolder achievementHolder;
        private readonly BonusHolder bonusHolder;

        public PlayerSkinPicker
        (
            BodySettings bodySettings,
            SavedPlayerData savedPlayerData,
            IAchievementLoader achievementLoader,
            AchievementHolder achievementHolder,
            BonusHolder bonusHolder
        )
        {
            this.bodySettings = bodySettings;
            this.savedPlayerData = savedPlayerData;
            this.achievementLoader = achievementLoader;
            this.achievementHolder = achievementHolder;
            this.bonusHolder = bonusHolder;
        }

        public void SetCurrentSkin()
        {
            UpdateUnlockedSkinsList();

            int skinId;

            if (savedPlayerData.IsSkinWasSelected)
            {
                skinId = savedPlayerData.SkinID;

                // A pending newly completed achievement replaces the saved skin with the skin tied
                // to that achievement. The pending id is reset even when no skin matches.
                if (IsNewAchievementUnlocked(out int newAchievementId))
                {
                    var skinData = bodySettings.GetSkinByAchievementId(newAchievementId);

                    if (skinData != null)
                    {
                        skinId = skinData.SkinId;
                    }

                    achievementLoader.ResetIdOfNewUnlockedAchievement();
                }

                // Validity is checked against every skin in BodySettings. An id unknown there
                // falls back to the last unlocked skin, or to -1 when none are unlocked.
                if (!IsSkinIdValid(skinId))
                {
                    skinId = unlockedSkinsData.Count > 0 ? unlockedSkinsData[GetLastUnlockedSkinIndex()].SkinId : -1;
                }
            }

            else
            {
                // Becomes index -1 below unless an unlocked skin has SkinId -1, and
                // SetBodySkin(-1) raises OnNoneSkinChosen.
                skinId = -1;
            }

            int skinIndex = GetIndexOfUnlockedSkin(skinId);

            SetBodySkin(skinIndex);
        }

        public void SetCurrentSkin(int skinId)
        {
            UpdateUnlockedSkinsList();

            int skinIndex = GetIndexOfUnlockedSkin(skinId);

            // With an empty list this is -1, and ChangeBodySkin keeps -1 because the last index is
            // also -1, so no skin is chosen.
            if (skinIndex == -1)
            {
                skinIndex = GetLastUnlockedSkinIndex();
            }

            ChangeBodySkin(skinIndex);
        }

        public void ChooseNextSkin()
        {
            ChangeBodySkin(currentSkinIndex + 1);
        }

        public void ChoosePreviousSkin()
        {
            ChangeBodySkin(currentSkinIndex - 1);
        }

        public void UpdateUnlockedSkins()
        {
            UpdateUnlockedSkinsList();
        }

        private void ChangeBodySkin(int index)
        {
            int newSkinIndex = index;
            int lastUnlockedSkinIndex = GetLastUnlockedSkinIndex();

            // Wraps both ways. For example, with 3 unlocked skins (last index 2), -1 becomes 2 and
            // 3 becomes 0.
            if (newSkinIndex < 0) newSkinIndex = lastUnlockedSkinIndex;

            if (newSkinIndex > lastUnlockedSkinIndex) newSkinIndex = 0;

            SetBodySkin(newSkinIndex);
        }

        private void SetBodySkin(int index)
        {
            if (index == -1)
            {
                OnNoneSkinChosen?.Invoke();
                return;
            }

            var skinData = unlockedSkinsData[index];

            int bonusCount = GetBonusCount(skinData.BonusId);
            // Both checks run before anything is saved. When the skin has bonus plays left, the
            // bonus result overwrites this flag, although GamePrefs has already recorded the
            // achievement animation.
            UpdateAchievementAnimationStatus(skinData, out bool isNewAchievement);

            if (bonusCount > 0)
            {
                UpdateBonusAnimationStatus(skinData.BonusId, out isNewAchievement);
            }

            currentSkinIndex = index;
            currentSkinId = unlockedSkinsData[index].SkinId;
            // Persists the id so the parameterless SetCurrentSkin can restore it later.
            savedPlayerData.SetSkinID(currentSkinId);

            var args = new PlayerSkinSelectedEventArgs(skinData, bonusCount, isNewAchievement);

            OnSkinChanged?.Invoke(args);
        }

        private bool IsNewAchievementUnlocked(out int achievementId)
        {
            int id = achievementLoader.IdOfNewUnlockedAchievement;

            if (id != -1)
            {
                achievementId = id;
                return true;
            }

            achievementId = -1;
            return false;
        }

        private bool IsSkinIdValid(int skinId)
        {
            return bodySettings.GetSkinBySkinId(skinId) != null;
        }

        private void UpdateAchievementAnimationStatus(SkinData data, out bool isNewAchievement)
        {
            if (data.IsNeedAchievement)
            {
                var achievementData = achievementHolder.GetAchievementDataById(data.AchievementId);

                // True only the first time a completed achievement's skin is applied, because
                // GamePrefs then records it and later selections get false.
                if (achievementData != null && achievementData.IsComplete &&
                    !GamePrefs.IsAchievementAnimationShown(achievementData.AchievementId))
                {
                    GamePrefs.SetAchievementAnimationShown(achievementData.AchievementId, true);
                    isNewAchievement = true;
                    return;
                }
            }

            isNewAchievement = false;
        }

        private void UpdateBonusAnimationStatus(int bonusId, out bool isNewBonus)
        {
            var bonusData = bonusHolder.GetBonusDataById(bonusId);

            if (bonusData != null && !GamePrefs.IsBonusAnimationShown(bonusData.Id))
            {
                GamePrefs.SetBonusAnimationShown(bonusData.Id, true);
                isNewBonus = true;
                return;
            }

            isNewBonus = false;
        }

        private void UpdateUnlockedSkinsList()
        {
            var skins = bodySettings.GetAllSkins();

            for (int i = 0, len = skins.Length; i < len; i++)
            {
                var currenSkin = skins[i];
                var achievementData = achievementHolder.GetAchievementDataById(currenSkin.AchievementId);
                var bonusData = bonusHolder.GetBonusDataById(currenSkin.BonusId);

                bool isBonusEnabled = bonusData != null && bonusData.IsEnabled;

                // Matching skins are added once, thanks to the Contains check. Skins that no
                // longer match are removed, for example a bonus skin whose plays reached zero with
                // an incomplete achievement.
                if ((achievementData == null || achievementData.IsComplete) || isBonusEnabled)
                {
                    if (!unlockedSkinsData.Contains(currenSkin))
                    {
                        unlockedSkinsData.Add(currenSkin);
                    }

                    continue;
                }

                if (unlockedSkinsData.Contains(currenSkin))
                {
                    unlockedSkinsData.Remove(currenSkin);
                }
            }
        }

        private int GetLastUnlockedSkinIndex()
        {
            // -1 on an empty list, which callers pass along as the no-skin index.
            return unlockedSkinsData.Count - 1;
        }

        private int GetBonusCount(int bonusId)
        {
            var bonusData = bonusHolder.GetBonusDataById(bonusId);

            if (bonusData != null)
            {
                return bonusData.LeftPlayCount;
            }

            return 0;
        }

        private int GetIndexOfUnlockedSkin(int skinId)
        {
            // Linear search that returns the first matching position, or -1.
            for (int i = 0, len = unlockedSkinsData.Count; i < len; i++)
            {
                if (unlockedSkinsData[i].SkinId == skinId)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
