/*
 * Static access to Unity PlayerPrefs for settings and one-time flags. SetBool and GetBool store
 * booleans as the int 1 or 0. Per-item flags build their key by appending the numeric id to a
 * fixed prefix, so each achievement or bonus id gets its own entry. When a key was never written,
 * getters fall back to a default: sound reads as on, every other flag as off, and the
 * games-started count as 0.
 */
using UnityEngine;

namespace Valdalia
{
    public class GamePrefs : PlayerPrefs
    {
        // Keys

        private const string IsSoundEnabledKey = "SoundKey";
        private const string IsVibrationEnabledKey = "VibrationKey";

        private const string IsFixedJoystickEnabledKey = "IsFixedJoystickEnabled";

        /// <summary>
        /// Sound is the only setting here that defaults to true, so a fresh install has sound on
        /// and both vibration and the fixed joystick off.
        /// </summary>
        public static bool IsSoundEnabled => GetBool(IsSoundEnabledKey, true);
        public static bool IsVibrationEnabled => GetBool(IsVibrationEnabledKey);
        public static bool IsFixedJoystickEnabled => GetBool(IsFixedJoystickEnabledKey);

        public static bool IsSkinWasSelected => GetBool(IsSkinWasSelectionKey);

        public static void SetSoundEnabled(bool isEnabled) => SetBool(IsSoundEnabledKey, isEnabled);
        public static void SetVibrationEnabled(bool isEnabled) => SetBool(IsVibrationEnabledKey, isEnabled);
        public static void SetFixedJoystickEnabled(bool isEnabled) => SetBool(IsFixedJoystickEnabledKey, isEnabled);

        #region Generic functions 

        public static void SetBool(string key, bool value)
        {
            // Stored as an int because PlayerPrefs has no bool type.
            int intValue = value ? 1 : 0;
            SetInt(key, intValue);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            // Any nonzero stored value reads as true, so an int written under the same key by
            // other code still maps to a bool.
            int intValue = GetInt(key, defaultValue ? 1 : 0);
            return intValue != 0;
        }

        #endregion


        #region AchievementCompleteKey

        private const string AchievementCompleteKeyPrefix = "AchievementComplete";

        /// <summary>
        /// Achievement 3 uses the key "AchievementComplete3".
        /// </summary>
        public static void SetAchievementComplete(int achievementId, bool isComplete)
        {
            SetBool(AchievementCompleteKeyPrefix + achievementId, isComplete);
        }

        public static bool GetAchievementComplete(int achievementId)
        {
            return GetBool(AchievementCompleteKeyPrefix + achievementId);
        }

        #endregion

        #region AchievementAnimationShown

        /// <summary>
        /// Achievement 3 uses "AchievementAnimationShown3", a different key from its completion
        /// flag.
        /// </summary>
        private static string FormatAchievementAnimationShownKey(int achievementId) =>
            "AchievementAnimationShown" + achievementId;

        public static void SetAchievementAnimationShown(int achievementId, bool isComplete)
        {
            SetBool(FormatAchievementAnimationShownKey(achievementId), isComplete);
        }

        public static bool IsAchievementAnimationShown(int achievementId)
        {
            return GetBool(FormatAchievementAnimationShownKey(achievementId));
        }

        #endregion

        #region BonusAnimationShown

        /// <summary>
        /// The constant is declared after this member, which is allowed because C# constants can be
        /// used before their declaration.
        /// </summary>
        private static string FormatBonusAnimationShownKey(int bonusId) => BonusAnimationShownKey + bonusId;
        private const string BonusAnimationShownKey = "BonusAnimationShown";

        #endregion

        public static void SetBonusAnimationShown(int bonusId, bool isComplete)
        {
            SetBool(FormatBonusAnimationShownKey(bonusId), isComplete);
        }

        public static bool IsBonusAnimationShown(int bonusId)
        {
            return GetBool(FormatBonusAnimationShownKey(bonusId));
        }

        #region NumberOfGamesStartedKey

        private const string NumberOfGamesStartedKey = "NumberOfGamesStarted";

        /// <summary>
        /// A missing key reads as 0, so the first call stores 1.
        /// </summary>
        public static void IncrementNumberOfGamesStarted()
        {
            int numberOfGamesStarted = GetNumberOfGamesStarted();
            PlayerPrefs.SetInt(NumberOfGamesStartedKey, numberOfGamesStarted + 1);
        }

        public static int GetNumberOfGamesStarted()
        {
            return PlayerPrefs.GetInt(NumberOfGamesStartedKey);
        }

        #endregion

        #region IsSkinWasSelectionKey

        private const string IsSkinWasSelectionKey = "IsSkinChose";

        /// <summary>
        /// Only ever writes true; this class has no matching method to clear the flag.
        /// </summary>
        public static void SetSkinWasSelected()
        {
            SetBool(IsSkinWasSelectionKey, true);
        }

        #endregion

        #region IsPopupForBonusWasShown

        private const string IsPopupForBonusWasShownKey = "IsPopupForBonusWasShown";

        /// <summary>
        /// Bonus 2 reads "IsPopupForBonusWasShown2", which is separate from the bonus animation
        /// flag "BonusAnimationShown2".
        /// </summary>
        public static bool IsPopupForBonusWasShown(int bonusId)
        {
            return GetBool(IsPopupForBonusWasShownKey + bonusId);
        }

        public static void SetPopupForBonusWasShown(int bonusId, bool wasShown)
        {
            SetBool(IsPopupForBonusWasShownKey + bonusId, wasShown);
        }

        #endregion

        
    }
}
