/*
 * Ad kinds: plain video or rewarded.
 */
namespace Valdalia.Monetization
{
    public enum AdContentType
    {
        Video,
        Rewarded,
    }
}
