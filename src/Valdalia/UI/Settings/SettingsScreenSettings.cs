/*
 * Asset with localization keys for the settings screen labels and the two sprites for a setting's
 * on and off state. The texts are looked up in LocalizationDataBase on every read, and the sprites
 * are passed through as assigned.
 */
using Valdalia.Localization;
using UnityEngine;

namespace Valdalia.UI.Settings
{
    [CreateAssetMenu(fileName = "SettingsScreenSettings", menuName = "Settings/UI/SettingsScreenSettings")]
    public class SettingsScreenSettings: ScriptableObject
    {
        [SerializeField] [Header("Texts")] private string soundText;
        [SerializeField] private string vibrationText;
        [SerializeField] private string floatingJoystickText;
        [SerializeField] private string leaveGameButtonText;
        
        public string SoundText => LocalizationDataBase.Instance.GetValueByKey(soundText);
        public string VibrationText => LocalizationDataBase.Instance.GetValueByKey(vibrationText);
        public string FloatingJoystickText => LocalizationDataBase.Instance.GetValueByKey(floatingJoystickText);
        public string LeaveGameButtonText => LocalizationDataBase.Instance.GetValueByKey(leaveGameButtonText);

        /// <summary>
        /// One sprite for a disabled option and one for an enabled option; these fields are not
        /// localized.
        /// </summary>
        [Header("Check Sprites")] [SerializeField] private Sprite disabledSettingSprite = null;
        [SerializeField] private Sprite enabledSettingSprite = null;
        
        public Sprite DisabledSettingSprite => disabledSettingSprite;
        public Sprite EnabledSettingSprite => enabledSettingSprite;
    }
}
