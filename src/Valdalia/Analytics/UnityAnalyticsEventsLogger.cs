/*
 * Sends each analytics call as a Unity Analytics custom event named by the eventName argument,
 * using the same parameter keys as the Facebook logger for most events. Unlike that logger, it
 * sends in every build and on every platform. Ad shows produce one event, and achieved levels keep
 * the given name with an "Ads level" key.
 */
using Valdalia.Monetization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Valdalia.Analytics
{
    public class UnityAnalyticsEventsLogger : IAnalyticsEventLogger
    {
        public void LogLaunchTimeEvent(string eventName, float launchTime)
        {
            var parameters = new Dictionary<string, object>()
            {
                { "Time", launchTime }
            };

            SendCustomEvent(eventName, parameters);
        }

        public void LogUnlockedAchievementEvent(string eventName, string description, int progress, bool isComplete)
        {
            var parameters = new Dictionary<string, object>()
            {
                { "ID", description },
                { "Progress", progress },
                { "IsComplete", isComplete }
            };

            SendCustomEvent(eventName, parameters);
        }
        
        public void LogBattleStartEvent(string eventName, string matchId, bool isSuccess, float timeOfSearchingGame, float averagePing)
        {
            // Result carries 1 or 0 rather than a boolean, matching the Facebook logger.
            var parameters = new Dictionary<string, object>()
            {
                { "ID", matchId },
                { "Result", isSuccess ? 1 : 0 },
                { "TimeOfSearching", timeOfSearchingGame },
                { "AvgPing", averagePing }
            };

            SendCustomEvent(eventName, parameters);
        }

        public void LogBattleEndEvent(
            string eventName,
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
            // Position and Score are -1 when the caller relied on the defaults.
            var parameters = new Dictionary<string, object>()
            {
                { "ID", matchId },
                { "Position", playerPosition },
                { "Score", score },
                { "Mass", mass },
                { "MaxMass", maxMass },
                { "Phase", phase },
                { "TimeInMatch", timeInMatch },
                { "AvgPing", averagePing },
                { "AvgFps", averageFps }
            };

            SendCustomEvent(eventName, parameters);
        }
        
        public void LogAdsShowEvent(string eventName, AnalyticsAdState adState, AdContentType adContentType)
        {
            var parameters = new Dictionary<string, object>
            {
                { "Result", adState },
                { "AdsType", adContentType }
            };

            SendCustomEvent(eventName, parameters);
        }

        public void LogDeviceLoginEvent(string eventName, string userUid, bool isGuestLogIn)
        {
            // Any non-guest login is labelled "GoogleGames", and the device id is read at call
            // time.
            var parameters = new Dictionary<string, object>()
            {
                { "Account ID", userUid },
                { "Login Type", isGuestLogIn ? "Guest" : "GoogleGames" },
                { "Device ID", SystemInfo.deviceUniqueIdentifier }
            };

            SendCustomEvent(eventName, parameters);
        }

        /// <summary>
        /// Unlike the Facebook logger, this uses the passed event name and labels the level "Ads
        /// level".
        /// </summary>
        public void LogAchievedLevelEvent(string eventName, int level)
        {
            var parameters = new Dictionary<string, object>()
            {
                { "Ads level", level }
            };

            SendCustomEvent(eventName, parameters);
        }

        public void LogSessionEndEvent(string eventName, int sessionNumber, float sessionLength)
        {
            var parameters = new Dictionary<string, object>()
            {
                { "SessionNumber", sessionNumber },
                { "SessionLength", sessionLength }
            };

            SendCustomEvent(eventName, parameters);
        }

        /// <summary>
        /// The AnalyticsResult returned by AnalyticsEvent.Custom is discarded, so a rejected event
        /// goes unnoticed by callers.
        /// </summary>
        private void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
        {
            AnalyticsEvent.Custom(eventName, parameters);
        }
    }
}
