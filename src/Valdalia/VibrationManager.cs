/*
 * Plays haptics gated by the vibration setting. While enabled, the component vibrates when a drop
 * starts opening, and when the app pauses it releases iOS haptics.
 */
using Valdalia.Networking;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Valdalia
{
    public class VibrationManager : MonoBehaviour
    {
        #region Lifecycle

        private void OnEnable()
        {
            GameCallbacksClient.OnDropStartOpenningEvent += GameStateClientCallbacks_OnDropStartOpenningEvent;
        }

        private void OnDisable()
        {
            GameCallbacksClient.OnDropStartOpenningEvent -= GameStateClientCallbacks_OnDropStartOpenningEvent;
        }

        private void OnApplicationPause(bool isPause)
        {
            if (isPause)
            {
                Terminate();
            }
        }

        #endregion

        public static void PlayVibration(HapticTypes hapticTypes)
        {
            // The setting defaults to off, so nothing vibrates until the player turns it on.
            if (GamePrefs.IsVibrationEnabled)
            {
                MMVibrationManager.Haptic(hapticTypes);
            }
        }

        #region Item

        /// <summary>
        /// Not subscribed anywhere in this class; it plays the selection haptic whenever it is
        /// called.
        /// </summary>
        public void PlayerInventoryClient_OnItemAdded(InventoryDataClient inventoryDataClient)
        {
            PlayVibration(HapticTypes.Selection);
        }
        
        #endregion

        private void Terminate()
        {
            MMVibrationManager.iOSReleaseHaptics();
        }

        #region Callbacks

        private void GameStateClientCallbacks_OnDropStartOpenningEvent(float arg1, BoltEntity arg2)
        {
            PlayVibration(HapticTypes.LightImpact);
        }

        #endregion
    }
}
