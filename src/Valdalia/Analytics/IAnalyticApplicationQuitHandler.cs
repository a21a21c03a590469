/*
 * Contract whose single call logs the events kept from the previous session.
 */
namespace Valdalia.Analytics
{
    public interface IAnalyticApplicationQuitHandler
    {
        void LogAllEventsForPreviousSession();
    }
}
