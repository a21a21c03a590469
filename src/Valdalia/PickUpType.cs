/*
 * Pick-up kinds: none, ability or effect.
 */
namespace Valdalia
{
    public enum PickUpType
    {
        None,
        Ability,
        Effect
    }
}
