/*
 * Counts games played and reports whether a shutdown is needed.
 */
namespace Valdalia
{
    public interface ISessionGameCounterServer
    {
        bool IsNeedShutdown { get; }

        void IncrementNumberOfGamePlayed();
    }
}
