/*
 * Names the curves that EasingFunction.GetEasingFunction can hand back as delegates.
 */
namespace Valdalia.Utility.Easing
{
    public enum Ease
    {
        Linear,
        EaseInCirc,
        EaseOutCirc
    }
}
