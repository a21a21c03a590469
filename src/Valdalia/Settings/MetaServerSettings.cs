/*
 * Config asset holding what meta server requests need: two header values and fourteen endpoint
 * URIs. Each serialized field carries a ConfigField name prefixed with MetaServer. Each getter
 * returns its stored string as it is, without building or checking the URI.
 */
using Toolset.ConfigLoader;
using UnityEngine;

namespace Valdalia.Settings
{
    [ConfigAsset]
    [CreateAssetMenu(fileName = "MetaServerSettings", menuName = "Settings/MetaServerSettings")]
    public class MetaServerSettings : ScriptableObject
    {
        /// <summary>
        /// The header key and token are stored as plain serialized strings, and their getters hand
        /// them out with no transformation.
        /// </summary>
        [Header("Private key")]
        [SerializeField]
        [ConfigField("MetaServerHeaderPrivateKey")]
        private string headerPrivateKey;

        [SerializeField]
        [ConfigField("MetaServerHeaderPrivateToken")]
        private string headerPrivateToken;

        /// <summary>
        /// The URI fields below follow one pattern: a serialized string, a ConfigField name, and a
        /// matching read-only getter. A new endpoint needs all three.
        /// </summary>
        [Header("Request Links")]
        [SerializeField]
        [ConfigField("MetaServerAchievementUri")]
        private string achievementUri;

        [SerializeField]
        [ConfigField("MetaServerPostUserDataUri")]
        private string postUserDataUri;

        [SerializeField]
        [ConfigField("MetaServerUpdatePlayerUidUri")]
        private string updatePlayerUidUri;

        [SerializeField]
        [ConfigField("MetaServerTopPlayersDailyUri")]
        private string topPlayersDailyUri;

        [SerializeField]
        [ConfigField("MetaServerTopPlayersWeeklyUri")]
        private string topPlayersWeeklyUri;

        [SerializeField]
        [ConfigField("MetaServerTopPlayersTotalUri")]
        private string topPlayersTotalUri;

        [SerializeField]
        [ConfigField("MetaServerCheckVersionUri")]
        private string checkVersionUri;

        [SerializeField]
        [ConfigField("MetaServerGenerateGuestUserDataUri")]
        private string generateGuestUserDataUri;

        [SerializeField]
        [ConfigField("MetaServerIncreaseOpenAppUri")]
        private string increaseOpenAppUri;

        [SerializeField]
        [ConfigField("MetaServerIncreaseAdLevelUri")]
        private string increaseAdLevelUri;

        [SerializeField]
        [ConfigField("MetaServerLocalizationVersionUri")]
        private string localizationVersionUri;

        /// <summary>
        /// Its ConfigField name, MetaServerLocalizationUri, does not follow the field name
        /// localizationTextUri as the other fields do. Renaming either one therefore leaves the
        /// other unchanged.
        /// </summary>
        [SerializeField]
        [ConfigField("MetaServerLocalizationUri")]
        private string localizationTextUri;

        [SerializeField]
        [ConfigField("MetaServerIncreaseAdViewsUri")]
        private string increaseAdViewsUri;

        [SerializeField]
        [ConfigField("MetaServerCheckUserDataUri")]
        private string checkUserDataUri;

        /// <summary>
        /// Each getter returns its field directly, with no caching here, so any change to the asset
        /// shows up on the next read.
        /// </summary>
        public string HeaderPrivateKey => headerPrivateKey;

        public string HeaderPrivateToken => headerPrivateToken;

        public string AchievementUri => achievementUri;

        public string PostUserDataUri => postUserDataUri;

        public string UpdatePlayerUidUri => updatePlayerUidUri;

        public string TopPlayersDailyUri => topPlayersDailyUri;

        public string TopPlayersWeeklyUri => topPlayersWeeklyUri;

        public string TopPlayersTotalUri => topPlayersTotalUri;

        public string CheckVersionUri => checkVersionUri;

        public string GenerateGuestUserDataUri => generateGuestUserDataUri;

        public string IncreaseOpenAppUri => increaseOpenAppUri;

        public string IncreaseAdLevelUri => increaseAdLevelUri;

        public string LocalizationVersionUri => localizationVersionUri;

        public string LocalizationTextUri => localizationTextUri;

        public string IncreaseAdViewsUri => increaseAdViewsUri;

        public string CheckUserDataUri => checkUserDataUri;
    }
}
