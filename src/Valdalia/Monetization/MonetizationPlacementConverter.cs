/*
 * Maps placement enums to the placement names passed to the ads SDK. Only Default has a name for
 * each ad type. Any other value returns null, which the monetization manager treats as a missing
 * placement and does not show.
 */
namespace Valdalia.Monetization
{
    public static class MonetizationPlacementConverter
    {
        private const string DefaultRewardedPlacementName = "DefaultRewardedVideo";
        private const string DefaultInterstitialPlacementName = "DefaultInterstitial";

        /// <summary>
        /// A new placement needs a case here, otherwise shows for it are logged and dropped.
        /// </summary>
        public static string RewardedVideoPlacementToString(RewardedPlacement rewardedPlacement)
        {
            switch (rewardedPlacement)
            {
                case RewardedPlacement.Default:
                    {
                        return DefaultRewardedPlacementName;
                    }
            }

            return null;
        }

        public static string InterstitialPlacementToString(InterstitialPlacement interstitialPlacement)
        {
            switch (interstitialPlacement)
            {
                case InterstitialPlacement.Default:
                    {
                        return DefaultInterstitialPlacementName;
                    }
            }

            return null;
        }
    }
}
