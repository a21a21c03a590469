// Stand-in for the ironSource ad SDK: no ad is ever available, and each call answers so through IronSourceEvents.
using UnityEngine;

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    public void init(string appKey)
    {
        Debug.Log("[ironSource] init");
        IronSourceEvents.RaiseNoRewardedVideo();
    }

    /// <summary>
    /// Has an empty body in this stub, while the ironSource SDK uses this call to learn that the
    /// app was paused or resumed.
    /// </summary>
    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isInterstitialReady() => false;

    public void loadInterstitial()
    {
        Debug.Log("[ironSource] load interstitial: no ad available");
        IronSourceEvents.RaiseInterstitialLoadFailed();
    }

    public void showInterstitial() => showInterstitial(null);

    public void showInterstitial(string placementName)
    {
        Debug.Log($"[ironSource] show interstitial {placementName}: no ad available");
        IronSourceEvents.RaiseInterstitialShowFailed();
    }

    public void showRewardedVideo() => showRewardedVideo(null);

    public void showRewardedVideo(string placementName)
    {
        Debug.Log($"[ironSource] show rewarded video {placementName}: no ad available");
        IronSourceEvents.RaiseRewardedVideoShowFailed();
    }
}
