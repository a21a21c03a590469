/*
 * Plays its serialized haptic once when the object starts, but only if vibration is enabled in
 * GamePrefs.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Valdalia
{
    public class VibrationPlayer : MonoBehaviour
    {
        [SerializeField]
        private HapticTypes hapticTypes = HapticTypes.Success;

        private void Start()
        {
            VibrationManager.PlayVibration(hapticTypes);
        }
    }
}
