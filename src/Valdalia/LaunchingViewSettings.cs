/*
 * Asset that holds the interval between launching texts and their localization keys, which
 * GetLaunchingText turns into localized strings.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "LaunchingViewSettings", menuName = "Settings/View/LaunchingViewSettings")]
    public class LaunchingViewSettings : ScriptableObject
    {
        [Header("Texts")]
        [SerializeField] private float changeTextTime = 1.5f;
        [SerializeField] private string[] launchingTexts;

        public float ChangeTextTime => changeTextTime;
        public int LaunchingTextsLength => launchingTexts.Length;

        /// <summary>
        /// Returns an empty string when no keys are set or when index is at or past the end;
        /// otherwise it looks the key up in the localization database.
        /// </summary>
        public string GetLaunchingText(int index)
        {
            if (launchingTexts == null || index >= launchingTexts.Length)
            {
                return string.Empty;
            }
            return LocalizationDataBase.Instance.GetValueByKey(launchingTexts[index]);
        }
    }
}
