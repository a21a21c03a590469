/*
 * Asset for the start menu. It holds localization keys for the buttons, tips, beta label, Google
 * Play button, achievement header and skin library button, each looked up in LocalizationDataBase
 * on every read. It also holds the unlock effect prefab and the depth offset, which are passed
 * through as assigned.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "StartMenuScreenSettings", menuName = "Settings/UI/StartMenuScreenSettings")]
    public class StartMenuScreenSettings: ScriptableObject
    {
        [Header("Text")] 
        [SerializeField] private string wikiButtonText;
        [SerializeField] private string topPlayersButtonText;
        [SerializeField] private string playerNameTipText;
        [SerializeField] private string playerSkinTipText;
        [SerializeField] private string earlyAccessBetaText;
        /// <summary>
        /// Exposed further down through AchievementProgressHeaderText, like the other keys.
        /// </summary>
        [SerializeField] private string achievementProgressHeaderText;
        
        public string WikiButtonText => LocalizationDataBase.Instance.GetValueByKey(wikiButtonText);
        public string TopPlayersButtonText => LocalizationDataBase.Instance.GetValueByKey(topPlayersButtonText);
        public string PlayerNameTipText => LocalizationDataBase.Instance.GetValueByKey(playerNameTipText);
        public string PlayerSkinTipText => LocalizationDataBase.Instance.GetValueByKey(playerSkinTipText);
        public string EarlyAccessBetaText => LocalizationDataBase.Instance.GetValueByKey(earlyAccessBetaText);

        /// <summary>
        /// Two keys for the Google Play button on the start menu, one for the upper line and one
        /// for the lower line.
        /// </summary>
        [Header("Google Play Button")]
        [SerializeField] private string googlePlayButtonStartMenuHeaderText;
        [SerializeField] private string googlePlayButtonStartMenuBottomText;
        
        public string GooglePlayButtonStartMenuBottomText => LocalizationDataBase.Instance.GetValueByKey(googlePlayButtonStartMenuBottomText);
        public string GooglePlayButtonStartMenuHeaderText => LocalizationDataBase.Instance.GetValueByKey(googlePlayButtonStartMenuHeaderText);
        
        [Header("Player Body Skin")] 
        [SerializeField] private GameObject playerBodyUnlockEffect = null;
        
        public GameObject PlayerBodyUnlockEffect => playerBodyUnlockEffect;
        public float ZOffsetOfUnlockEffect => zOffsetOfUnlockEffect;

        /// <summary>
        /// The default of -0.001 is returned by ZOffsetOfUnlockEffect above; the property works no
        /// matter where the field is declared.
        /// </summary>
        [SerializeField] private float zOffsetOfUnlockEffect = -0.001f;
        
        [Header("Skin Library Texts")] 
        [SerializeField] private string skinLibraryButtonTextKey;

        public string AchievementProgressHeaderText => LocalizationDataBase.Instance.GetValueByKey(achievementProgressHeaderText);
        public string SkinLibraryButtonText => LocalizationDataBase.Instance.GetValueByKey(skinLibraryButtonTextKey);
    }
}
