/*
 * Ad manager that reports readiness and shows rewarded or interstitial videos, with or without a
 * placement. The result callback defaults to null, so callers may omit it.
 */
using System;

namespace Valdalia.Monetization
{
    public interface IMonetizationManager
    {
        bool IsInterstitialReady { get; }
        
        bool IsRewardedVideoReady { get; }
        
        void ShowRewardedVideo(Action<AdResultStatus> resultCallback = null);

        void ShowRewardedVideo(RewardedPlacement rewardedPlacement, Action<AdResultStatus> resultCallback = null);
        
        void LoadInterstitialVideo();

        void ShowInterstitialVideo(Action<AdResultStatus> resultCallback = null);
        
        void ShowInterstitialVideo(InterstitialPlacement interstitialPlacement, Action<AdResultStatus> resultCallback = null);
    }
}
