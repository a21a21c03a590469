/*
 * Holds per-session figures that analytics code can read: match id, search and game start times,
 * player mass, app-open count and time, games played in a row, zone number, and ping and FPS
 * figures. Each read-only property has a setter or start call, and most groups also a reset or
 * stop call. Callers write values as play goes on, and loggers read them later, so a value that is
 * read before it is set holds whatever the implementation starts with.
 */
namespace Valdalia.Analytics
{
    public interface IAnalyticStatistics
    {
        string MatchId { get; }

        bool IsGameSearching { get; }

        bool IsGameRunning { get; }

        float StartSearchingGameTime { get; }

        float StartGameTime { get; }

        float CurrentPlayerMass { get; }

        float MaxPlayerMass { get; }

        int AppOpenedNumber { get; }

        float AppOpenedTime { get; }
        
        int NumberOfPlayedGamesInARow { get; }

        int BRZoneNumber { get; }

        float AveragePing { get; }

        float MinPing { get; }

        float MaxPing { get; }

        int AverageFps { get; }

        int MinFps { get; }

        int MaxFps { get; }

        
        void SetMatchId(string matchId);

        void ResetMatchId();

        
        void StartSearchingGame(float startSearchingGameTime);

        void StopSearchingGame();

        
        void StartGame(float startGameTime);

        void StopGame();

        void SetPlayerMass(float mass);

        void SetAppOpenedNumber(int appOpenedNumber);

        void SetAppOpenedTime(float appOpenedTime);

        void IncrementNumberOfPlayedGamesInARow();

        void ResetNumberOfPlayedGamesInARow();

        void SetBRZoneNumber(int zoneNumber);

        void ResetBRZoneNumber();

        /// <summary>
        /// Ping and FPS each have separate average, min and max setters, with one reset per group
        /// covering all three.
        /// </summary>
        void SetAveragePing(float averagePing);

        void SetMinPing(float minPing);
        
        void SetMaxPing(float maxPing);

        void ResetPingValues();
        
        void SetAverageFps(int averageFps);

        void SetMinFps(int minFps);

        void SetMaxFps(int maxFps);

        void ResetFpsValues();
    }
}
