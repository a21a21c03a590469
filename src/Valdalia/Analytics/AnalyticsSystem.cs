/*
 * Fans each analytics call out to every registered event logger, attaching a fixed event name such
 * as "Battle Start", so one call reaches all backends. Initialize runs each initializer and then
 * asks the quit handler to replay events stored from the previous session. That replay calls back
 * into this class's Log methods. Either list may be null, and then the calls that use it do
 * nothing.
 */
using Valdalia.Monetization;
using System.Collections.Generic;

namespace Valdalia.Analytics
{
    public class AnalyticsSystem : IAnalyticsSystem
    {
        /// <summary>
        /// Loggers are called in list order. An exception thrown by one ends the loop, and the
        /// loggers after it miss that event.
        /// </summary>
        private readonly List<IAnalyticsEventLogger> analyticsEventLoggers;
        private readonly List<IAnalyticsInitializer> analyticsInitializers;
        private readonly IAnalyticApplicationQuitHandler analyticApplicationQuitHandler;

        public AnalyticsSystem(
            List<IAnalyticsEventLogger> analyticsEventLoggers,
            List<IAnalyticsInitializer> analyticsInitializers,
            IAnalyticApplicationQuitHandler analyticApplicationQuitHandler)
        {
            this.analyticsEventLoggers = analyticsEventLoggers;
            this.analyticsInitializers = analyticsInitializers;
            this.analyticApplicationQuitHandler = analyticApplicationQuitHandler;
        }

        /// <summary>
        /// Initializers run before the previous-session replay, so the backends have already been
        /// set up when those stored events are logged.
        /// </summary>
        public void Initialize()
        {
            if (analyticsInitializers != null)
            {
                foreach (var analyticsInitializer in analyticsInitializers)
                {
                    analyticsInitializer.Initialize();
                }
            }

            // Unlike the two lists, the quit handler is not null-checked and must be supplied.
            analyticApplicationQuitHandler.LogAllEventsForPreviousSession();
        }

        public void LogLaunchTimeEvent(float launchTime)
        {
            if (analyticsEventLoggers != null)
            {
                foreach (var analyticsEventLogger in analyticsEventLoggers)
                {
                    analyticsEventLogger.LogLaunchTimeEvent("Launch Time", launchTime);
                }
            }
        }

        public void LogUnlockedAchievementEvent(
            string description,
            int progress,
            bool isComplete)
        {
            if (analyticsEventLoggers != null)
            {
                foreach (var analyticsEventLogger in analyticsEventLoggers)
                {
                    analyticsEventLogger.LogUnlockedAchievementEvent("Unlocked Achievement", description, progress, isComplete);
                }
            }
        }
        
        /// <summary>
        /// isSuccess is passed on unchanged; both loggers turn it into 1 or 0 in their Result
        /// parameter.
        /// </summary>
        public void LogBattleStartEvent(
            string matchId,
            bool isSuccess,
            float timeOfSearchingGame,
            float averagePing)
        {
            if (analyticsEventLoggers != null)
            {
                foreach (var analyticsEventLogger in analyticsEventLoggers)
                {
                    analyticsEventLogger.LogBattleStartEvent("Battle Start", matchId, isSuccess, timeOfSearchingGame, averagePing);
                }                
            }
        }

        /// <summary>
        /// score and playerPosition default to -1 and are forwarded as they are, so -1 shows up in
        /// the event whenever the caller omits them. The previous-session replay always omits them.
        /// </summary>
        public void LogBattleEndEvent(
            string matchId,
            float mass,
            float maxMass,
            float timeInMatch,
            int phase,
            float averagePing,
            int averageFps,
            int score = -1,
            int playerPosition = -1)
        {
            if (analyticsEventLoggers != null)
            {
                foreach (var analyticsEventLogger in analyticsEventLoggers)
                {
                    analyticsEventLogger.LogBattleEndEvent("Battle End", matchId, mass, maxMass, timeInMatch, phase, averagePing, averageFps, score, playerPosition);
                }
            }
        }
        
        public void LogAdsShowEvent(AnalyticsAdState adState, AdContentType adContentType)
        {
            if (analyticsEventLoggers != null)
            {
                foreach (var analyticsEventLogger in analyticsEventLoggers)
                {
                    analyticsEventLogger.LogAdsShowEvent("Ads Show", adState, adContentType);
                }
            }
        }

        public void LogDeviceLoginEvent(string userUid, bool isGuestLogIn)
        {
            if (analyticsEventLoggers != null)
            {
                foreach (var analyticsEventLogger in analyticsEventLoggers)
                {
                    analyticsEventLogger.LogDeviceLoginEvent("Device Login", userUid, isGuestLogIn);
                }
            }
        }

        /// <summary>
        /// Receives the ad level loaded by AdLevelIncreaser. Each logger picks its own event and
        /// parameter names for it.
        /// </summary>
        public void LogAchievedLevelEvent(int level)
        {
            if (analyticsEventLoggers != null)
            {
                foreach (var analyticsEventLogger in analyticsEventLoggers)
                {
                    analyticsEventLogger.LogAchievedLevelEvent("Level Achieved", level);
                }
            }
        }

        /// <summary>
        /// sessionNumber and sessionLength come from whatever the caller passes; in the replay they
        /// are the app-opened number and elapsed time stored at the last pause.
        /// </summary>
        public void LogSessionEndEvent(int sessionNumber, float sessionLength)
        {
            if (analyticsEventLoggers != null)
            {
                foreach (var analyticsEventLogger in analyticsEventLoggers)
                {
                    analyticsEventLogger.LogSessionEndEvent("Session End", sessionNumber, sessionLength);
                }
            }
        }
    }
}
