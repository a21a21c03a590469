/*
 * Counts finished games and, on every third game in a row, asks the meta server for the player's
 * ad level. When the server answers successfully, it reports that level as an achieved-level
 * event. The in-a-row counter lives in the shared IAnalyticStatistics, and it is reset before the
 * request goes out.
 */
using Valdalia.Meta;
using UnityEngine;
using UnityEngine.Analytics;

namespace Valdalia.Analytics
{
    public class AdLevelIncreaser : IAdLevelIncreaser
    {
        private const int NumberOfGameNeedToPlayToIncreaseAdLevel = 3;

        private readonly IAnalyticStatistics analyticStatistics;
        private readonly IAnalyticsSystem analyticsSystem;
        private readonly IMetaServer metaServer;
        private readonly SocialDataHolder socialDataHolder;

        public AdLevelIncreaser(
            IAnalyticStatistics analyticStatistics,
            IAnalyticsSystem analyticsSystem,
            IMetaServer metaServer,
            SocialDataHolder socialDataHolder)
        {
            this.analyticStatistics = analyticStatistics;
            this.analyticsSystem = analyticsSystem;
            this.metaServer = metaServer;
            this.socialDataHolder = socialDataHolder;
        }

        public void IncrementGameEndedCount()
        {
            analyticStatistics.IncrementNumberOfPlayedGamesInARow();

            // The counter reaches 3 on the third call and is reset to 0 straight away, so calls 3,
            // 6, 9 and so on each trigger one server load.
            if (analyticStatistics.NumberOfPlayedGamesInARow >= NumberOfGameNeedToPlayToIncreaseAdLevel)
            {
                analyticStatistics.ResetNumberOfPlayedGamesInARow();
                LoadAdLevel();
            }
        }

        private void LoadAdLevel()
        {
            metaServer.LoadAdLevel(socialDataHolder.Id, LoadAdLevelCallback);
        }

        /// <summary>
        /// A failed response is dropped, and nothing here retries the load.
        /// </summary>
        private void LoadAdLevelCallback(AdLevelResponse adLevelResponse)
        {
            if (adLevelResponse.IsSuccess)
            {
                analyticsSystem.LogAchievedLevelEvent(adLevelResponse.AdLevel);
            }
        }
    }
}
