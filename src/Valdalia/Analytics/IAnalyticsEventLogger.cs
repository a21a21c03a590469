/*
 * Sink for analytics events where each call names the event explicitly, then passes its fields.
 */
using Valdalia.Monetization;

namespace Valdalia.Analytics
{
    public interface IAnalyticsEventLogger
    {
        void LogLaunchTimeEvent(string eventName, float launchTime);

        void LogUnlockedAchievementEvent(string eventName, string description, int progress, bool isComplete);

        void LogBattleStartEvent(string eventName, string matchId, bool isSuccess, float timeOfSearchingGame,
            float averagePing);

        /// <summary>
        /// score and playerPosition default to -1, so callers that omit them send -1 instead of a
        /// real score or place.
        /// </summary>
        void LogBattleEndEvent(string eventName, string matchId, float mass, float maxMass, float timeInMatch,
            int phase, float averagePing, int averageFps, int score = -1, int playerPosition = -1);

        void LogAdsShowEvent(string eventName, AnalyticsAdState adState, AdContentType adContentType);

        void LogDeviceLoginEvent(string eventName, string userUid, bool isGuestLogIn);

        void LogAchievedLevelEvent(string eventName, int level);

        void LogSessionEndEvent(string eventName, int sessionNumber, float sessionLength);
    }
}
