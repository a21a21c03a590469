/*
 * Accepts hold-on processes and toggles whether the UI is blocked.
 */
namespace Valdalia.HoldOn
{
    public interface IHoldOnSystem
    {
        void AddProcess(IHoldOnProcess holdOnProcess);

        void SetActiveUIBlocking(bool isActive);
    }
}
