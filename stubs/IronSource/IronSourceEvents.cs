// Stand-in for the ironSource ad SDK: the component whose static events carry the SDK's answers; with no ad, the
// events of a loaded, opened, shown, clicked or closed ad never fire.
using System;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdOpenedEvent { add { } remove { } }
    public static event Action onRewardedVideoAdClosedEvent { add { } remove { } }
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onInterstitialAdReadyEvent { add { } remove { } }
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent { add { } remove { } }
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent { add { } remove { } }
    public static event Action onInterstitialAdOpenedEvent { add { } remove { } }
    public static event Action onInterstitialAdClosedEvent { add { } remove { } }

    internal static void RaiseNoRewardedVideo() => onRewardedVideoAvailabilityChangedEvent?.Invoke(false);

    internal static void RaiseRewardedVideoShowFailed() => onRewardedVideoAdShowFailedEvent?.Invoke(new IronSourceError());

    internal static void RaiseInterstitialLoadFailed() => onInterstitialAdLoadFailedEvent?.Invoke(new IronSourceError());

    internal static void RaiseInterstitialShowFailed() => onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError());
}

public class IronSourceError
{
}
