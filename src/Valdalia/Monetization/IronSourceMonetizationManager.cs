/*
 * Wraps the IronSource ads SDK for rewarded and interstitial ads. Start keeps the object across
 * scene loads and initialises the SDK, pause state is forwarded to it, and the SDK's static events
 * are subscribed only while the component is enabled. Each show call stores one pending result
 * callback per ad type. The matching close or show-failed event invokes that callback once, with
 * Succeeded or Failed, and then clears it. Only one callback per type is held, so a second show
 * before the first resolves replaces the earlier callback, which is then never invoked.
 */
using UnityEngine;
using System;

namespace Valdalia.Monetization
{
    public class IronSourceMonetizationManager : MonoBehaviour, IMonetizationManager
    {
        private const string Tag = "IronSourceMonetizationManager";

        private const string AppKey = "YOUR_IRONSOURCE_APP_KEY";

        /// <summary>
        /// The pending result for the current rewarded show. It is null when nothing is waiting or
        /// once the result has been delivered.
        /// </summary>
        private Action<AdResultStatus> rewardedVideoCallback;
        private Action<AdResultStatus> interstitialResultCallback;

        /// <summary>
        /// Interstitial readiness is queried from the SDK on every read, while rewarded readiness
        /// is cached from availability events.
        /// </summary>
        public bool IsInterstitialReady => IronSource.Agent.isInterstitialReady();
        /// <summary>
        /// False until the SDK first reports availability.
        /// </summary>
        public bool IsRewardedVideoReady { get; private set; }          

        /// <summary>
        /// The SDK events are static, so removing the handlers in OnDisable stops callbacks
        /// reaching a disabled or destroyed component. The add list here and the remove list there
        /// must stay matched.
        /// </summary>
        private void OnEnable()
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent += IronSourceEvents_OnRewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += IronSourceEvents_OnRewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += IronSourceEvents_OnRewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += IronSourceEvents_OnRewardedVideoAdShowFailedEvent;

            IronSourceEvents.onInterstitialAdReadyEvent += IronSourceEvents_OnInterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += IronSourceEvents_OnInterstitialAdLoadFailedEvent;

            IronSourceEvents.onInterstitialAdShowSucceededEvent += IronSourceEvents_OnInterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += IronSourceEvents_OnInterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += IronSourceEvents_OnInterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += IronSourceEventsOn_InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += IronSourceEvents_OnInterstitialAdClosedEvent;
        }

        private void OnDisable()
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= IronSourceEvents_OnRewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= IronSourceEvents_OnRewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= IronSourceEvents_OnRewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= IronSourceEvents_OnRewardedVideoAdShowFailedEvent;

            IronSourceEvents.onInterstitialAdReadyEvent -= IronSourceEvents_OnInterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent -= IronSourceEvents_OnInterstitialAdLoadFailedEvent;

            IronSourceEvents.onInterstitialAdShowSucceededEvent -= IronSourceEvents_OnInterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent -= IronSourceEvents_OnInterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent -= IronSourceEvents_OnInterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent -= IronSourceEventsOn_InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent -= IronSourceEvents_OnInterstitialAdClosedEvent;
        }

        /// <summary>
        /// Start runs after OnEnable, so the event handlers are already attached when the SDK is
        /// initialised.
        /// </summary>
        private void Start()
        {
            DontDestroyOnLoad(gameObject);

            IronSource.Agent.init(AppKey);
        }

        private void OnApplicationPause(bool isPaused)
        {
            IronSource.Agent.onApplicationPause(isPaused);
        }

        /// <summary>
        /// Shows an ad without a placement name. The callback may be null, in which case the result
        /// is still consumed but nobody is notified.
        /// </summary>
        public void ShowRewardedVideo(Action<AdResultStatus> resultCallback = null)
        {
            rewardedVideoCallback = resultCallback;

            IronSource.Agent.showRewardedVideo();
        }

        /// <summary>
        /// When the placement has no mapped name, a warning is logged, the stored callback is
        /// cleared without being invoked and no ad is shown, so the caller never receives a result.
        /// </summary>
        public void ShowRewardedVideo(RewardedPlacement rewardedPlacement, Action<AdResultStatus> resultCallback = null)
        {
            rewardedVideoCallback = resultCallback;

            string placmentName = MonetizationPlacementConverter.RewardedVideoPlacementToString(rewardedPlacement);

            if (string.IsNullOrEmpty(placmentName))
            {
                GameLogger.Warning($"{Tag}, ShowRewardedVideo: There is no placement name for placement <{rewardedPlacement}>! Check 'MonetizationPlacementConverter'!");

                rewardedVideoCallback = null;
                return;
            }

            IronSource.Agent.showRewardedVideo(placmentName);
        }

        /// <summary>
        /// Only requests a load. A load failure does not touch the pending interstitial callback,
        /// which is resolved only by a show failure or a close.
        /// </summary>
        public void LoadInterstitialVideo()
        {
            IronSource.Agent.loadInterstitial();
        }

        public void ShowInterstitialVideo(Action<AdResultStatus> resultCallback = null)
        {
            interstitialResultCallback = resultCallback;

            IronSource.Agent.showInterstitial();
        }

        /// <summary>
        /// Handled the same way as the rewarded overload: an unmapped placement logs a warning,
        /// clears the callback without invoking it and shows nothing.
        /// </summary>
        public void ShowInterstitialVideo(InterstitialPlacement interstitialPlacement, Action<AdResultStatus> resultCallback = null)
        {
            interstitialResultCallback = resultCallback;

            string placmentName = MonetizationPlacementConverter.InterstitialPlacementToString(interstitialPlacement);

            if (string.IsNullOrEmpty(placmentName))
            {
                GameLogger.Warning($"{Tag}, ShowInterstitialVideo: There is no placement name for placement <{interstitialPlacement}>! Check 'MonetizationPlacementConverter'!");

                interstitialResultCallback = null;
                return;
            }

            IronSource.Agent.showInterstitial(placmentName);
        }

        private void IronSourceEvents_OnRewardedVideoAvailabilityChangedEvent(bool isAvailable)
        {
            IsRewardedVideoReady = isAvailable;
        }

        /// <summary>
        /// Closing reports Succeeded. No reward event is subscribed, so this result only marks that
        /// the video was closed.
        /// </summary>
        private void IronSourceEvents_OnRewardedVideoAdClosedEvent()
        {
            rewardedVideoCallback?.Invoke(AdResultStatus.Succeeded);
            rewardedVideoCallback = null;
        }

        private void IronSourceEvents_OnRewardedVideoAdOpenedEvent()
        {

        }

        /// <summary>
        /// The SDK error is not passed on, so callers see only Failed.
        /// </summary>
        private void IronSourceEvents_OnRewardedVideoAdShowFailedEvent(IronSourceError ironSourceError)
        {
            rewardedVideoCallback?.Invoke(AdResultStatus.Failed);
            rewardedVideoCallback = null;
        }

        private void IronSourceEvents_OnInterstitialAdClosedEvent()
        {
            interstitialResultCallback?.Invoke(AdResultStatus.Succeeded);
            interstitialResultCallback = null;
        }

        private void IronSourceEventsOn_InterstitialAdOpenedEvent()
        {

        }

        private void IronSourceEvents_OnInterstitialAdLoadFailedEvent(IronSourceError ironSourceError)
        {

        }

        private void IronSourceEvents_OnInterstitialAdClickedEvent()
        {

        }

        private void IronSourceEvents_OnInterstitialAdShowFailedEvent(IronSourceError ironSourceError)
        {
            interstitialResultCallback?.Invoke(AdResultStatus.Failed);
            interstitialResultCallback = null;
        }

        private void IronSourceEvents_OnInterstitialAdShowSucceededEvent()
        {

        }

        private void IronSourceEvents_OnInterstitialAdReadyEvent()
        {

        }
    }
}
