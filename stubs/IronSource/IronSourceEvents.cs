// Stand-in for the ironSource ad SDK: the component whose static events carry the SDK's answers.
using System;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    private static IronSourceError NoAd => new IronSourceError();

    internal static void RaiseRewardedVideoAvailability(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);

    internal static void RaiseRewardedVideoShown(bool shown)
    {
        if (!shown)
        {
            onRewardedVideoAdShowFailedEvent?.Invoke(NoAd);
            return;
        }
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RaiseInterstitialLoaded(bool loaded)
    {
        if (loaded)
            onInterstitialAdReadyEvent?.Invoke();
        else
            onInterstitialAdLoadFailedEvent?.Invoke(NoAd);
    }

    internal static void RaiseInterstitialShown(bool shown)
    {
        if (!shown)
        {
            onInterstitialAdShowFailedEvent?.Invoke(NoAd);
            return;
        }
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }
}

public class IronSourceError
{
}
