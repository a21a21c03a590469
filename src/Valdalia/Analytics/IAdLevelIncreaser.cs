/*
 * Contract whose single call raises the count of ended games.
 */
namespace Valdalia.Analytics
{
    public interface IAdLevelIncreaser
    {
        void IncrementGameEndedCount();
    }
}
