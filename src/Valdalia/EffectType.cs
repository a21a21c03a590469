/*
 * Kinds of effect, with Merge as 0 and Shockwave as 1.
 */
namespace Valdalia
{
    public enum EffectType
    {
        Merge,
        Shockwave
    }
}
