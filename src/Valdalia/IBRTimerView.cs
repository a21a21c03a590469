/*
 * Timer view that shows a time value or is turned off.
 */
namespace Valdalia
{
    public interface IBRTimerView
    {
        void SetActiveTime(float time);

        void DeactivateTimer();
    }
}
