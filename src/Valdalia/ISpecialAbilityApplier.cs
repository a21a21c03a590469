/*
 * Applies a special ability to the given player.
 */
namespace Valdalia
{
    public interface ISpecialAbilityApplier
    {
        void ApplySpecialAbility(ValdaliaPlayer player);
    }
}
