/*
 * Analytics front end: Initialize, then one Log call per event kind, with signatures matching
 * IAnalyticsEventLogger except that there is no eventName argument.
 */
using Valdalia.Monetization;

namespace Valdalia.Analytics
{
    public interface IAnalyticsSystem
    {
        void Initialize();
        
        void LogLaunchTimeEvent(float launchTime);

        void LogUnlockedAchievementEvent(string description, int progress, bool isComplete);

        void LogBattleStartEvent(string matchId, bool isSuccess, float timeOfSearchingGame, float averagePing);


        /// <summary>
        /// As in the logger, score and playerPosition fall back to -1 when left out.
        /// </summary>
        void LogBattleEndEvent(string matchId, float mass, float maxMass, float timeInMatch, int phase,
            float averagePing, int averageFps, int score = -1, int playerPosition = -1);

        void LogAdsShowEvent(AnalyticsAdState adState, AdContentType adContentType);

        void LogDeviceLoginEvent(string userUid, bool isGuestLogIn);

        void LogAchievedLevelEvent(int level);

        void LogSessionEndEvent(int sessionNumber, float sessionLength);
    }
}
