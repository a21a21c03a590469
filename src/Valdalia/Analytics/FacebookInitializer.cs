/*
 * Starts Facebook analytics on the target platform. Both Initialize and each resume from pause
 * activate the app: directly if the SDK is already initialized, otherwise through FB.Init with
 * activation as its completion callback.
 */
using Facebook.Unity;
using UnityEngine;

namespace Valdalia.Analytics
{
    public class FacebookInitializer : MonoBehaviour, IAnalyticsInitializer
    {
        private bool isTargetPlatform;

        private void Awake()
        {
            // Initialize must not run before Awake, or the flag is still false and nothing is
            // started.
            isTargetPlatform = FacebookPlatformChecker.IsTargetPlatform;
        }

        private void OnApplicationPause(bool isPause)
        {
            if (isPause == false)
            {
                InitializeFacebookAnalytics();
            }
        }

        public void Initialize()
        {
            InitializeFacebookAnalytics();
        }

        private void InitializeFacebookAnalytics()
        {
            if (isTargetPlatform)
            {
                if (FB.IsInitialized)
                {
                    ActivateApp();
                }
                else
                {
                    FB.Init(ActivateApp);
                }
            }
        }

        private void ActivateApp()
        {
            FB.ActivateApp();
        }
    }
}
