/*
 * ScriptableObject asset with the exit-confirmation texts. Each field holds a localization key,
 * and every property read looks it up in LocalizationDataBase, so the result follows the current
 * language.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "ExitScreenSettings", menuName = "Settings/UI/ExitScreenSettings")]
    public class ExitScreenSettings: ScriptableObject
    {
        /// <summary>
        /// These English defaults are passed to GetValueByKey as keys and are not shown directly.
        /// </summary>
        [SerializeField] [Header("Texts")] private string exitNotificationText = "Are you sure want to exit?";
        [SerializeField] private string yesButtonText = "Yes";
        [SerializeField] private string noButtonText = "No";

        public string ExitNotificationText =>
            LocalizationDataBase.Instance.GetValueByKey(exitNotificationText);

        public string YesButtonText =>
            LocalizationDataBase.Instance.GetValueByKey(yesButtonText);

        public string NoButtonText =>
            LocalizationDataBase.Instance.GetValueByKey(noButtonText);
    }
}
