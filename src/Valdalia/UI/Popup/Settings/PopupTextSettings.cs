/*
 * Stores localization keys for the no-internet, disconnection, game-not-found, server-error,
 * hold-on, skin-unavailable and second-device popups. Each property passes its key to
 * LocalizationDataBase.Instance.GetValueByKey on every read, so the returned text follows whatever
 * that database holds at the time. LocalizationDataBase.Instance must be available before any
 * property is read.
 */
using Valdalia.Localization;
using NaughtyAttributes;
using UnityEngine;

namespace Valdalia.UI.Popup.Settings
{
    [CreateAssetMenu(fileName = "PopupTextSettings", menuName = "Settings/UI/PopupTextSettings")]
    public class PopupTextSettings : ScriptableObject
    {
        /// <summary>
        /// Despite the ...Text suffix, these fields hold lookup keys, not the text that is shown.
        /// </summary>
        [SerializeField, BoxGroup("No Internet Connection Text")]
        private string noInternetConnectionTitleText;
        [SerializeField, BoxGroup("No Internet Connection Text")]
        private string noInternetConnectionButtonText;
        
        [SerializeField, BoxGroup("Disconnection Text")]
        private string disconnectionTitleText;
        [SerializeField, BoxGroup("Disconnection Text")]
        private string disconnectionButtonText;
        
        /// <summary>
        /// Three keys are kept for this popup: a title plus a first and a second button.
        /// </summary>
        [SerializeField, BoxGroup("Game Not Found Text")]
        private string gameNotFoundTitleText;
        [SerializeField, BoxGroup("Game Not Found Text")]
        private string gameNotFoundFirstButtonText;
        [SerializeField, BoxGroup("Game Not Found Text")]
        private string gameNotFoundSecondButtonText;
        
        [SerializeField, BoxGroup("Server Error Text")]
        private string metaServerErrorTitleText;
        [SerializeField, BoxGroup("Server Error Text")]
        private string metaServerErrorButtonText;
        
        /// <summary>
        /// Only a title key exists here; there is no button key.
        /// </summary>
        [SerializeField, BoxGroup("Hold On Message Text")]
        private string holdOnMessageTitle;

        [SerializeField, BoxGroup("Skin Not Available Text")]
        private string skinNotAvailableTitleKey;
        [SerializeField, BoxGroup("Skin Not Available Text")]
        private string skinNotAvailableButtonKey;

        [SerializeField, BoxGroup("Attempt To Play With Second Device Text")]
        private string attemptToPlayWithSecondDeviceTitleKey;
        [SerializeField, BoxGroup("Attempt To Play With Second Device Text")]
        private string attemptToPlayWithSecondDeviceButtonKey;

        /// <summary>
        /// Nothing is cached. Reading the property twice performs two lookups.
        /// </summary>
        public string NoInternetConnectionTitleText => LocalizationDataBase.Instance.GetValueByKey(noInternetConnectionTitleText);
        public string NoInternetConnectionButtonText => LocalizationDataBase.Instance.GetValueByKey(noInternetConnectionButtonText);

        public string DisconnectionTitleText => LocalizationDataBase.Instance.GetValueByKey(disconnectionTitleText);
        public string DisconnectionButtonText => LocalizationDataBase.Instance.GetValueByKey(disconnectionButtonText);

        public string GameNotFoundTitleText =>
            LocalizationDataBase.Instance.GetValueByKey(gameNotFoundTitleText);

        public string GameNotFoundFirstButtonText =>
            LocalizationDataBase.Instance.GetValueByKey(gameNotFoundFirstButtonText);

        public string GameNotFoundSecondButtonText =>
            LocalizationDataBase.Instance.GetValueByKey(gameNotFoundSecondButtonText);

        public string MetaServerErrorTitleText =>
            LocalizationDataBase.Instance.GetValueByKey(metaServerErrorTitleText);

        public string MetaServerErrorButtonText =>
            LocalizationDataBase.Instance.GetValueByKey(metaServerErrorButtonText);
        public string HoldOnMessageTitle => LocalizationDataBase.Instance.GetValueByKey(holdOnMessageTitle);

        /// <summary>
        /// Button comes before Title here, the reverse of the field order above. The pairing is by
        /// key name only.
        /// </summary>
        public string SkinNotAvailableButton => LocalizationDataBase.Instance.GetValueByKey(skinNotAvailableButtonKey);
        public string SkinNotAvailableTitle => LocalizationDataBase.Instance.GetValueByKey(skinNotAvailableTitleKey);

        /// <summary>
        /// Same per-read lookup as the other properties.
        /// </summary>
        public string AttemptToPlayWithSecondDeviceButton => LocalizationDataBase.Instance.GetValueByKey(attemptToPlayWithSecondDeviceButtonKey);
        public string AttemptToPlayWithSecondDeviceTitle => LocalizationDataBase.Instance.GetValueByKey(attemptToPlayWithSecondDeviceTitleKey);

    }
}
