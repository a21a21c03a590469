/*
 * Rewarded placements; Default is 0, the value of an unset field.
 */
namespace Valdalia.Monetization
{
    public enum RewardedPlacement
    {
        Default = 0,
    }
}
