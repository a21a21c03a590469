/*
 * An editor-created asset for the post-game popup. It holds animation timings and start values,
 * which are returned as stored. It also holds localization keys for the result, achievement,
 * button and tip texts, which are resolved through LocalizationDataBase.Instance on every read.
 * The animation fields mirror the PostGame... fields in PopupSettings, with the same defaults, but
 * the two assets are edited separately.
 */
using Valdalia.Localization;
using NaughtyAttributes;
using UnityEngine;

namespace Valdalia.UI.Popup.Settings
{
    [CreateAssetMenu(fileName = "PostGamePopupSettings", menuName = "Settings/UI/PostGamePopupSettings")]
    public class PostGamePopupSettings : ScriptableObject
    {
        /// <summary>
        /// Defaults are 2 for both values. Units are whatever the consumers of these properties
        /// treat them as.
        /// </summary>
        [SerializeField, BoxGroup("General Settings")]
        private float scoreAnimationTime = 2f;
        [SerializeField, BoxGroup("General Settings")]
        private float placeAnimationTimePerPlace = 2f;

        [SerializeField, BoxGroup("Buttons Animation Settings")]
        private float buttonsStartScale = 1.2f;
        /// <summary>
        /// There is no initializer, so the alpha starts at 0 until it is set in the inspector. The
        /// same applies to textStartAlpha.
        /// </summary>
        [SerializeField, BoxGroup("Buttons Animation Settings")]
        private float buttonsStartAlpha;
        [SerializeField, BoxGroup("Buttons Animation Settings")]
        private float buttonsAnimationTime = 1;

        /// <summary>
        /// Same defaults as the buttons group: a scale of 1.2, an alpha of 0 and a time of 1.
        /// </summary>
        [SerializeField, BoxGroup("Text Animation Settings")]
        private float textStartScale = 1.2f;
        [SerializeField, BoxGroup("Text Animation Settings")]
        private float textStartAlpha;
        [SerializeField, BoxGroup("Text Animation Settings")]
        private float textAnimationTime = 1f;

        /// <summary>
        /// Every string in this group is a key, not the text that is shown.
        /// </summary>
        [SerializeField, BoxGroup("Game Over Texts")]
        private string winText;
        [SerializeField, BoxGroup("Game Over Texts")]
        private string deadByPlayerText;
        [SerializeField, BoxGroup("Game Over Texts")]
        private string deadByZoneText;
        [SerializeField, BoxGroup("Game Over Texts")]
        private string winNotificationText;
        [SerializeField, BoxGroup("Game Over Texts")]
        private string loseNotificationText;
        /// <summary>
        /// One and Several come in pairs. This asset does not choose between them; it exposes both.
        /// </summary>
        [SerializeField, BoxGroup("Game Over Texts")]
        private string oneAchievementUnlockedHeaderText;
        [SerializeField, BoxGroup("Game Over Texts")]
        private string severalAchievementsUnlockedHeaderText;
        [SerializeField, BoxGroup("Game Over Texts")]
        private string oneAchievementUnlockedBottomText;
        [SerializeField, BoxGroup("Game Over Texts")]
        private string severalAchievementsUnlockedBottomText;

        /// <summary>
        /// Keys for the two button labels, resolved by ExitButtonName and RetryButtonName.
        /// </summary>
        [SerializeField, BoxGroup("Buttons Texts")]
        private string exitButtonName;
        [SerializeField, BoxGroup("Buttons Texts")]
        private string retryButtonName;

        [SerializeField, BoxGroup("Tips Texts")]
        private string scoreLabel;
        /// <summary>
        /// Unlike the labels around it, this is a literal string and is not a localization key. It
        /// defaults to " / ", with spaces.
        /// </summary>
        [SerializeField, BoxGroup("Tips Texts")]
        private string placeSeparatorSymbol = " / ";
        [SerializeField, BoxGroup("Tips Texts")]
        private string placeLabel;

        public float ScoreAnimationTime => scoreAnimationTime;
        public float PlaceAnimationTimePerPlace => placeAnimationTimePerPlace;

        public float ButtonsStartScale => buttonsStartScale;
        public float ButtonsStartAlpha => buttonsStartAlpha;
        public float ButtonsAnimationTime => buttonsAnimationTime;

        public float TextStartScale => textStartScale;
        public float TextStartAlpha => textStartAlpha;
        public float TextAnimationTime => textAnimationTime;

        /// <summary>
        /// Each access does a fresh lookup, so the result reflects the database at that moment.
        /// </summary>
        public string WinText => LocalizationDataBase.Instance.GetValueByKey(winText);
        public string DeadByPlayerText => LocalizationDataBase.Instance.GetValueByKey(deadByPlayerText);
        public string DeadByZoneText => LocalizationDataBase.Instance.GetValueByKey(deadByZoneText);
        public string WinNotificationText => LocalizationDataBase.Instance.GetValueByKey(winNotificationText);
        public string LoseNotificationText => LocalizationDataBase.Instance.GetValueByKey(loseNotificationText);

        public string OneAchievementUnlockedHeaderText =>
            LocalizationDataBase.Instance.GetValueByKey(oneAchievementUnlockedHeaderText);

        public string SeveralAchievementsUnlockedHeaderText =>
            LocalizationDataBase.Instance.GetValueByKey(severalAchievementsUnlockedHeaderText);

        public string OneAchievementUnlockedBottomText =>
            LocalizationDataBase.Instance.GetValueByKey(oneAchievementUnlockedBottomText);

        public string SeveralAchievementsUnlockedBottomText =>
            LocalizationDataBase.Instance.GetValueByKey(severalAchievementsUnlockedBottomText);

        public string ExitButtonName => LocalizationDataBase.Instance.GetValueByKey(exitButtonName);
        public string RetryButtonName => LocalizationDataBase.Instance.GetValueByKey(retryButtonName);

        public string ScoreLabel => LocalizationDataBase.Instance.GetValueByKey(scoreLabel);
        /// <summary>
        /// Returned as is, without any lookup.
        /// </summary>
        public string PlaceSeparatorSymbol => placeSeparatorSymbol;
        public string PlaceLabel => LocalizationDataBase.Instance.GetValueByKey(placeLabel);
    }
}
