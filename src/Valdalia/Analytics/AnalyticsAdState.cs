/*
 * Outcomes an ad view is logged with in LogAdsShowEvent: skipped, watched, pressed.
 */
namespace Valdalia.Analytics
{
    public enum AnalyticsAdState
    {
        Skipped,
        Watched,
        Pressed
    }
}
