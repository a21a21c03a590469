/*
 * Builds a trap from the TrapSignal it is given.
 */
namespace Valdalia
{

    public interface IPlayerTrapBuilder
    {
        void CreateTrap(TrapSignal trapSignal);
    }
}
