// Stand-in for the ironSource ad SDK: no ad is ever available unless a test sets IronSource.AdsAvailable.
using UnityEngine;

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    // The only way an ad becomes available: a test's own call sets this.
    public static bool AdsAvailable;

    private bool interstitialLoaded;

    public void init(string appKey)
    {
        Debug.Log("[ironSource] init");
        IronSourceEvents.RaiseRewardedVideoAvailability(AdsAvailable);
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isInterstitialReady() => interstitialLoaded && AdsAvailable;

    public void loadInterstitial()
    {
        interstitialLoaded = AdsAvailable;
        Debug.Log("[ironSource] load interstitial: " + (AdsAvailable ? "ready" : "no ad available"));
        IronSourceEvents.RaiseInterstitialLoaded(AdsAvailable);
    }

    public void showInterstitial() => showInterstitial(null);

    public void showInterstitial(string placementName)
    {
        var shown = isInterstitialReady();
        interstitialLoaded = false;
        Debug.Log($"[ironSource] show interstitial {placementName}: " + (shown ? "shown" : "no ad available"));
        IronSourceEvents.RaiseInterstitialShown(shown);
    }

    public void showRewardedVideo() => showRewardedVideo(null);

    public void showRewardedVideo(string placementName)
    {
        Debug.Log($"[ironSource] show rewarded video {placementName}: " + (AdsAvailable ? "shown" : "no ad available"));
        IronSourceEvents.RaiseRewardedVideoShown(AdsAvailable);
    }
}
