/*
 * Turns each analytics call into a Facebook app event with a parameter dictionary, mostly using
 * the same keys as the Unity logger. Every method goes through LogEvent, which sends only in a
 * release build on the platform the checker accepted at construction; anywhere else the event is
 * dropped silently. Ad shows add Facebook's standard content-view event, and achieved levels use
 * only the standard level event.
 */
using Valdalia.Monetization;
using Valdalia.Settings;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia.Analytics
{
    public class FacebookEventsLogger : IAnalyticsEventLogger
    {
        private readonly BuildSettings buildSettings;
        /// <summary>
        /// Read once in the constructor, so a later change in FacebookPlatformChecker does not
        /// affect this instance.
        /// </summary>
        private readonly bool isTargetPlatform;

        public FacebookEventsLogger(BuildSettings buildSettings)
        {
            this.buildSettings = buildSettings;
            isTargetPlatform = FacebookPlatformChecker.IsTargetPlatform;
        }

        public void LogLaunchTimeEvent(string eventName, float launchTime)
        {
            var parameters = new Dictionary<string, object>()
            {
                { "Time", launchTime }
            };

            LogEvent(eventName, parameters);
        }

        public void LogUnlockedAchievementEvent(string eventName, string description, int progress, bool isComplete)
        {
            var parameters = new Dictionary<string, object>()
            {
                { "ID", description },
                { "Progress", progress },
                { "IsComplete", isComplete }
            };

            LogEvent(eventName, parameters);
        }
        
        public void LogBattleStartEvent(string eventName, string matchId, bool isSuccess, float timeOfSearchingGame, float averagePing)
        {
            // The boolean is sent as the integer 1 or 0.
            var parameters = new Dictionary<string, object>()
            {
                { "ID", matchId },
                { "Result", isSuccess ? 1 : 0 },
                { "TimeOfSearching", timeOfSearchingGame },
                { "AvgPing", averagePing }
            };

            LogEvent(eventName, parameters);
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
            // Position and Score hold -1 when the caller left the defaults in place.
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

            LogEvent(eventName, parameters);
        }
        
        /// <summary>
        /// Each ad show sends two events: the custom one with the state and type, then Facebook's
        /// standard content-view event carrying only the content type.
        /// </summary>
        public void LogAdsShowEvent(string eventName, AnalyticsAdState adState, AdContentType adContentType)
        {
            var analyticsParameters = new Dictionary<string, object>
            {
                { "Result", adState },
                { "AdsType", adContentType }
            };
            LogEvent(eventName, analyticsParameters);

            var facebookParameters = new Dictionary<string, object>
            {
                { "fb_content_type", adContentType }
            };
            LogEvent("fb_mobile_content_view", facebookParameters);
        }

        /// <summary>
        /// Any login that is not a guest login is labelled "GoogleGames". The device id is read
        /// from Unity's SystemInfo each time this is called.
        /// </summary>
        public void LogDeviceLoginEvent(string eventName, string userUid, bool isGuestLogIn)
        {
            var parameters = new Dictionary<string, object>()
            {
                { "Account ID", userUid },
                { "Login Type", isGuestLogIn ? "Guest" : "GoogleGames" },
                { "Device ID", SystemInfo.deviceUniqueIdentifier }
            };

            LogEvent(eventName, parameters);
        }

        /// <summary>
        /// eventName is ignored here. Only the standard fb_mobile_level_achieved event is sent,
        /// with the level under fb_level.
        /// </summary>
        public void LogAchievedLevelEvent(string eventName, int level)
        {
            var facebookParameters = new Dictionary<string, object>
            {
                { "fb_level", level }
            };
            LogEvent("fb_mobile_level_achieved", facebookParameters);
        }

        public void LogSessionEndEvent(string eventName, int sessionNumber, float sessionLength)
        {
            var parameters = new Dictionary<string, object>()
            {
                { "SessionNumber", sessionNumber },
                { "SessionLength", sessionLength }
            };

            LogEvent(eventName, parameters);
        }

        /// <summary>
        /// None of the callers in this class passes valueToSum, so it is always null.
        /// </summary>
        private void LogEvent(string logEvent, Dictionary<string, object> parameters = null, float? valueToSum = null)
        {
            if (buildSettings.IsRelease && isTargetPlatform)
            {
                FB.LogAppEvent(logEvent, valueToSum, parameters);
            }
        }
    }
}
