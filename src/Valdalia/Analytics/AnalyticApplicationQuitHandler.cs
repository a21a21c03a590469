using UnityEngine;
using Zenject;

namespace Valdalia.Analytics
{
    public class AnalyticApplicationQuitHandler : MonoBehaviour, IAnalyticApplicationQuitHandler
    {
        private const string IsNeedLogBattleStartEventKey = "IsNeedLogBattleStartEvent";
        private const string SearchBattleTimeKey = "SearchBattleTimeForFB";
        private const string MatchIdForSearchingBattleKey = "MatchIdForSearchingBattleForFB";
        private const string AveragePingForBattleStartEventKey = "AveragePingForBattleStartEvent";
        private const string IsNeedLogBattleEndEventKey = "IsNeedLogBattleEndEvent";
        private const string BattleRunTimeKey = "BattleRunTimeForFB";
        private const string MatchIdForRunningBattleKey = "MatchIdForRunningBattleForFB";
        private const string CurrentMassForBattleRunKey = "CurrentMassForBattleRunForFB";
        private const string MaxMassForBattleRunKey = "MaxMassForBattleRunForFB";
        private const string BRZoneNumberKey = "BRZoneNumberForFB";
        private const string AveragePingForBattleEndEventKey = "AveragePingForBattleEndEvent";
        private const string AverageFpsForBattleEndEventKey = "AverageFpsForBattleEndEvent";
        private const string AppOpenedNumberKey = "AppOpenedNumberForFB";
        private const string AppOpenedTimeKey = "AppOpenedTimeForFB";

        private IAnalyticsSystem analyticsSystem;
        private IAnalyticStatistics analyticStatistics;

        private bool isStarted;

        [Inject]
        public void Construct(IAnalyticsSystem analyticsSystem, IAnalyticStatistics analyticStatistics)
        {
            this.analyticsSystem = analyticsSystem;
            this.analyticStatistics = analyticStatistics;
        }

#if UNITY_IOS || UNITY_ANDROID

        private void OnApplicationPause(bool isPause)
        {
            if (isStarted == false)
            {
                return;
            }

            if (analyticStatistics.IsGameSearching)
            {
                WriteLogBattleStartEventParams(!isPause);
            }
            else if (analyticStatistics.IsGameRunning)
            {
                WriteLogBattleEndEventParams(!isPause);
            }

            if (isPause && analyticStatistics.AppOpenedNumber != 0)
            {
                WriteLogSessionEndEventParams(false);
            }
        }

#endif

        public void LogAllEventsForPreviousSession()
        {
            SendBattleStartEventIfNecessary();
            SendBattleStartEndIfNecessary();
            SendSessionEndEventIfNecessary();

            isStarted = true;
        }

        private void SendBattleStartEventIfNecessary()
        {
            if (GamePrefs.GetBool(IsNeedLogBattleStartEventKey, false))
            {
                var matchId = PlayerPrefs.GetString(MatchIdForSearchingBattleKey);
                var searchingTime = PlayerPrefs.GetFloat(SearchBattleTimeKey);
                var averagePing = PlayerPrefs.GetFloat(AveragePingForBattleStartEventKey);

                LogBattleStartEvent(matchId, searchingTime, averagePing);
                WriteLogBattleStartEventParams(true);
            }
        }

        private void SendBattleStartEndIfNecessary()
        {
            if (GamePrefs.GetBool(IsNeedLogBattleEndEventKey, false))
            {
                var matchId = PlayerPrefs.GetString(MatchIdForRunningBattleKey);
                var currentPlayerMass = PlayerPrefs.GetFloat(CurrentMassForBattleRunKey);
                var maxPlayerMass = PlayerPrefs.GetFloat(MaxMassForBattleRunKey);
                var timeInMatch = PlayerPrefs.GetFloat(BattleRunTimeKey);
                var zoneNumber = PlayerPrefs.GetInt(BRZoneNumberKey);
                var averagePing = PlayerPrefs.GetFloat(AveragePingForBattleEndEventKey);
                var averageFps = PlayerPrefs.GetInt(AverageFpsForBattleEndEventKey);

                LogBattleEndEvent(matchId, currentPlayerMass, maxPlayerMass, timeInMatch, zoneNumber, averagePing, averageFps);
                WriteLogBattleEndEventParams(true);
            }
        }

        private void SendSessionEndEventIfNecessary()
        {
            var appOpenedNumber = PlayerPrefs.GetInt(AppOpenedNumberKey);

            if (appOpenedNumber != 0)
            {
                var appOpenedTime = PlayerPrefs.GetFloat(AppOpenedTimeKey);

                LogSessionEndEvent(appOpenedNumber, appOpenedTime);
                WriteLogSessionEndEventParams(true);
            }
        }

        private void WriteLogBattleStartEventParams(bool isReset)
        {
            GamePrefs.SetBool(IsNeedLogBattleStartEventKey, !isReset);
            PlayerPrefs.SetFloat(SearchBattleTimeKey, isReset ? 0f : Time.time - analyticStatistics.StartSearchingGameTime);
            PlayerPrefs.SetString(MatchIdForSearchingBattleKey, isReset ? string.Empty : analyticStatistics.MatchId);
            PlayerPrefs.SetFloat(AveragePingForBattleStartEventKey, isReset ? 0f : analyticStatistics.AveragePing);
        }

        private void WriteLogBattleEndEventParams(bool isReset)
        {
            GamePrefs.SetBool(IsNeedLogBattleEndEventKey, !isReset);
            PlayerPrefs.SetFloat(BattleRunTimeKey, isReset ? 0f : Time.time - analyticStatistics.StartGameTime);
            PlayerPrefs.SetString(MatchIdForRunningBattleKey, isReset ? string.Empty : analyticStatistics.MatchId);
            PlayerPrefs.SetFloat(CurrentMassForBattleRunKey, isReset ? 0f : analyticStatistics.CurrentPlayerMass);
            PlayerPrefs.SetFloat(MaxMassForBattleRunKey, isReset ? 0f : analyticStatistics.MaxPlayerMass);
            PlayerPrefs.SetInt(BRZoneNumberKey, isReset ? 0 : analyticStatistics.BRZoneNumber);
            PlayerPrefs.SetFloat(AveragePingForBattleEndEventKey, isReset ? 0f : analyticStatistics.AveragePing);
            PlayerPrefs.SetInt(AverageFpsForBattleEndEventKey, isReset ? 0 : analyticStatistics.AverageFps);
        }

        private void WriteLogSessionEndEventParams(bool isReset)
        {
            PlayerPrefs.SetInt(AppOpenedNumberKey, isReset ? 0 : analyticStatistics.AppOpenedNumber);
            PlayerPrefs.SetFloat(AppOpenedTimeKey, isReset ? 0f : Time.time - analyticStatistics.AppOpenedTime);
        }

        private void LogBattleStartEvent(string matchId, float searchingTime, float averagePing)
        {
            analyticsSystem.LogBattleStartEvent(matchId, false, searchingTime, averagePing);
        }

        private void LogBattleEndEvent(string matchId, float currentPlayerMass, float maxPlayerMass, float timeInMatch, int zoneNumber, float averagePing, int averageFps)
        {
            analyticsSystem.LogBattleEndEvent(matchId, currentPlayerMass, maxPlayerMass, timeInMatch, zoneNumber, averagePing, averageFps);
        }

        private void LogSessionEndEvent(int appOpenedNumber, float appOpenedTime)
        {
            analyticsSystem.LogSessionEndEvent(appOpenedNumber, appOpenedTime);
        }
    }
}
