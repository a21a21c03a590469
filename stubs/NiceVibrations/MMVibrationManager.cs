// Stand-in for MoreMountains.NiceVibrations (device haptics): logs what would vibrate.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Selection,
        Success,
        LightImpact
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            // Only logs; the library vibrates the device.
            Debug.Log("[NiceVibrations] haptic " + type);
        }

        public static void iOSReleaseHaptics()
        {
            Debug.Log("[NiceVibrations] haptics released");
        }
    }
}
