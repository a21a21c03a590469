/*
 * Contract whose single call starts analytics setup.
 */
namespace Valdalia.Analytics
{
    public interface IAnalyticsInitializer
    {
        void Initialize();
    }
}
