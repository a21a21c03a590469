/*
 * Holds localization keys for the build version popup. It covers header and button texts for two
 * cases: a new version is available, or an update is required.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "UIBuildVersionPopupSettings", menuName = "Settings/UI/UIBuildVersionPopupSettings")]
    public class UIBuildVersionPopupSettings : ScriptableObject
    {
        /// <summary>
        /// Each field is a key, not display text. Every getter passes its key to
        /// LocalizationDataBase.Instance.GetValueByKey on each read, so the popup gets text from
        /// the current localization data.
        /// </summary>
        [Header("Header Texts")]
        [SerializeField]
        private string newVersionAvaliableHeaderText;
        [SerializeField]
        private string mustUpdateHeaderText;

        /// <summary>
        /// The new-version case has two buttons, update now and update later, while the must-update
        /// case has one button.
        /// </summary>
        [Header("Buttons Texts")]
        [SerializeField]
        private string newVersionAvaliableUpdateNowButtonText;
        [SerializeField]
        private string newVersionAvaliableUpdateLaterButtonText;
        [SerializeField]
        private string mustUpdateButtonText;

        public string NewVersionAvaliableHeaderText => LocalizationDataBase.Instance.GetValueByKey(newVersionAvaliableHeaderText);
        public string MustUpdateHeaderText => LocalizationDataBase.Instance.GetValueByKey(mustUpdateHeaderText);
        public string NewVersionAvaliableUpdateNowButtonText => LocalizationDataBase.Instance.GetValueByKey(newVersionAvaliableUpdateNowButtonText);
        public string NewVersionAvaliableUpdateLaterButtonText => LocalizationDataBase.Instance.GetValueByKey(newVersionAvaliableUpdateLaterButtonText);
        public string MustUpdateButtonText => LocalizationDataBase.Instance.GetValueByKey(mustUpdateButtonText);
    }
}
