/*
 * String keys for saved settings and flags: sound, vibration, achievements, animations shown,
 * games started, social name and id, previous sign-in, joystick mode, skin choice and bonus popup.
 */
using UnityEngine;

namespace Valdalia
{
    public static class PrefsConstants
    {
        public const string SoundKey = "SoundKey";
        public const string VibrationKey = "VibrationKey";
        public const string AchievementCompleteKey = "AchievementComplete";
        public const string AchievementAnimationShownKey = "AchievementAnimationShown";
        public const string BonusAnimationShownKey = "BonusAnimationShown";
        public const string NumberOfGamesStartedKey = "NumberOfGamesStarted";
        public const string SocialNameKey = "SocialNameKey";
        public const string SocialIdKey = "SocialIdKey";
        public const string IsAuthenticatedPreviouslyInGoogleGames = "IsAuthenticatedPreviouslyInGoogleGames";
        public const string IsFixedJoystickEnabled = "IsFixedJoystickEnabled";
        /// <summary>
        /// The constant's name differs from its string, and lookups use the string, so that string
        /// must stay unchanged to match values already saved.
        /// </summary>
        public const string IsSkinWasSelected = "IsSkinChose";
        public const string IsPopupForBonusWasShown = "IsPopupForBonusWasShown";
    }
}
