/*
 * Plays a chosen haptic on every click of the Button on the same GameObject, going through
 * VibrationManager's check of the vibration setting.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia
{
    public class ButtonVibrationHelper : MonoBehaviour
    {
        private const string Tag = "ButtonVibrationHelper";

        [SerializeField]
        private HapticTypes vibrationType;

        private Button button;

        private void Awake()
        {
            button = GetComponent<Button>();

            // Without a Button the component logs an error and adds no listener, so it does
            // nothing.
            if (button == null)
            {
                GameLogger.Error("ButtonVibrationHelper: " + gameObject.name + " have no button component!");
                return;
            }

            button.onClick.AddListener(() => ButtonTapped());
        }

        private void ButtonTapped()
        {
            VibrationManager.PlayVibration(vibrationType);
        }
    }
}
