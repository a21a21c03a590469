/*
 * An editor-created asset that holds the popup prefabs, text styles, button name suffix, post-game
 * animation values and per-type background colours. Views read these values only through its
 * properties. GetColorByPopupType looks through the ColorType array for the first entry with a
 * matching PopupType and falls back to defaultBackgroundColor. OnValidate, which Unity runs in the
 * editor, copies each entry's enum name into its hidden name field.
 */
using System;
using NaughtyAttributes;
using UnityEngine;

namespace Valdalia.UI.Popup.Settings
{
    [CreateAssetMenu(fileName = "PopupSettings", menuName = "Settings/View/BasePopupSettings")]
    public class PopupSettings : ScriptableObject
    {
        private const string Tag = nameof(PopupSettings);

        /// <summary>
        /// The two Header attributes stack, so both labels appear above this field in the
        /// inspector.
        /// </summary>
        [SerializeField]
        [Header("Prefabs Settings")]
        [Header("BasePopup Settings")]
        private GameObject basePopupPrefab;

        [Header("Setting Popup Prefab")]
        [SerializeField] private GameObject settingPopupPrefab;

        [Header("Notification Text Settings")]
        [SerializeField] private TextStyle notificationTextStyle;

        [SerializeField]
        [Header("Button Settings")]
        private GameObject basePopupButtonPrefab;
        [SerializeField, Space] private TextStyle buttonTextStyle;
        [SerializeField] private TextStyle secondButtonTextStyle;
        /// <summary>
        /// PopupView appends this to every named button's object name. The default "Button" turns
        /// "Retry" into "RetryButton".
        /// </summary>
        [SerializeField, BoxGroup("Button Settings")] private string buttonPrefix = "Button";

        /// <summary>
        /// Entries may repeat a PopupType. Only the first matching entry is ever returned.
        /// </summary>
        [SerializeField]
        [Header("Colors")]
        private ColorType[] backgroundColorsByType;
        
        /// <summary>
        /// Returned for any type with no entry, and when the array is null.
        /// </summary>
        [SerializeField]
        private Color defaultBackgroundColor;
        
        /// <summary>
        /// The hidden name field is filled from popupType, because Unity's inspector labels array
        /// elements with their first string field.
        /// </summary>
        [Serializable]
        public class ColorType
        {
            [HideInInspector] public string name;
            public PopupType popupType;
            public Color color;
        }
        
        [SerializeField, BoxGroup("Post Game General Settings")]
        private PostGamePopupView postGamePopupViewPrefab;
        [SerializeField, BoxGroup("Post Game General Settings")]
        private float postGameScoreAnimationTime = 2f;
        [SerializeField, BoxGroup("Post Game General Settings")]
        private float postGamePlaceAnimationTimePerPlace = 2f;
        
        /// <summary>
        /// The buttons and text groups below share the same defaults: a start scale of 1.2, a start
        /// alpha of 0 (no initializer) and an animation time of 1.
        /// </summary>
        [SerializeField, BoxGroup("Post Game Buttons Animation Settings")]
        private float postGameButtonsStartScale = 1.2f;
        [SerializeField, BoxGroup("Post Game Buttons Animation Settings")]
        private float postGameButtonsStartAlpha;
        [SerializeField, BoxGroup("Post Game Buttons Animation Settings")]
        private float postGameButtonsAnimationTime = 1;

        [SerializeField, BoxGroup("Post Game Text Animation Settings")]
        private float postGameTextStartScale = 1.2f;
        [SerializeField, BoxGroup("Post Game Text Animation Settings")]
        private float postGameTextStartAlpha;
        [SerializeField, BoxGroup("Post Game Text Animation Settings")]
        private float postGameTextAnimationTime = 1f;

        [SerializeField, BoxGroup("Hold On Popup Settings")]
        private GameObject holdOnPopupViewPrefab;
        [SerializeField, BoxGroup("Hold On Popup Settings")]
        private TextStyle holdOnTextStyle;

        [SerializeField, BoxGroup("Skin Bonus Popup")]
        private SkinBonusPopupView skinBonusPopupViewPrefab;

        public GameObject BasePopupPrefab => basePopupPrefab;
        public GameObject SettingPopupPrefab => settingPopupPrefab;
        public TextStyle NotificationTextStyle => notificationTextStyle;
        public GameObject BasePopupButtonPrefab => basePopupButtonPrefab;
        public TextStyle ButtonTextStyle => buttonTextStyle;
        public TextStyle SecondButtonTextStyle => secondButtonTextStyle;
        public string ButtonPrefix => buttonPrefix;
        public PostGamePopupView PostGamePopupViewPrefab => postGamePopupViewPrefab;
        public float PostGameScoreAnimationTime => postGameScoreAnimationTime;
        public float PostGamePlaceAnimationTimePerPlace => postGamePlaceAnimationTimePerPlace;
        public float PostGameButtonsStartScale => postGameButtonsStartScale;
        public float PostGameButtonsStartAlpha => postGameButtonsStartAlpha;
        public float PostGameButtonsAnimationTime => postGameButtonsAnimationTime;
        public float PostGameTextStartScale => postGameTextStartScale;
        public float PostGameTextStartAlpha => postGameTextStartAlpha;
        public float PostGameTextAnimationTime => postGameTextAnimationTime;
        public GameObject HoldOnPopupViewPrefab => holdOnPopupViewPrefab;
        public TextStyle HoldOnTextStyle => holdOnTextStyle;
        public SkinBonusPopupView SkinBonusPopupViewPrefab => skinBonusPopupViewPrefab;

        /// <summary>
        /// Unity calls this in the editor when the asset loads or a value changes, so the labels
        /// follow edits to popupType.
        /// </summary>
        private void OnValidate()
        {
            UpdateBackgroundColorArrayNames();
        }

        /// <summary>
        /// A linear scan. For example, with entries for two types, asking for a third type returns
        /// defaultBackgroundColor. An empty or null array also returns the default.
        /// </summary>
        public Color GetColorByPopupType(PopupType type)
        {
            if (backgroundColorsByType != null)
            {
                foreach (var colorType in backgroundColorsByType)
                {
                    if (colorType.popupType == type)
                    {
                        return colorType.color;
                    }
                }
            }

            return defaultBackgroundColor;
        }

        private void UpdateBackgroundColorArrayNames()
        {
            if (backgroundColorsByType != null)
            {
                foreach (var colorType in backgroundColorsByType)
                {
                    // Overwrites any name typed by hand, so the label always matches the enum
                    // value.
                    colorType.name = colorType.popupType.ToString();
                }
            }
        }
    }
}
