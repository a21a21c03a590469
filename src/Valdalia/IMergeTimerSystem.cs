/*
 * Contract for a timer system that is controlled only by Start and Stop.
 */
namespace Valdalia
{
    public interface IMergeTimerSystem
    {
        void Start();

        void Stop();
    }
}
