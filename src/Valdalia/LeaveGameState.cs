/*
 * Shows a loading screen with empty text, waits on a 2.5 timer, then refreshes achievements and
 * bonuses from the meta server and moves to GameDisconnection.
 */
using Valdalia.Analytics;
using Valdalia.Meta;
using Valdalia.UI;
using Toolset.StateMachine;

namespace Valdalia
{
    public class LeaveGameState : BaseState<LeaveGameState>
    {
        private readonly IScreenManager screenManager;
        private readonly CoroutineHandler coroutineHandler;
        private readonly IMetaServer metaServer;
        private readonly SocialDataHolder socialDataHolder;
        private readonly IAchievementLoader achievementLoader;
        private readonly IBonusLoader bonusLoader;

        public LeaveGameState(IScreenManager screenManager, CoroutineHandler coroutineHandler, IMetaServer metaServer, SocialDataHolder socialDataHolder, 
            IAchievementLoader achievementLoader, IBonusLoader bonusLoader)
        {
            this.screenManager = screenManager;
            this.coroutineHandler = coroutineHandler;
            this.metaServer = metaServer;
            this.socialDataHolder = socialDataHolder;
            this.achievementLoader = achievementLoader;
            this.bonusLoader = bonusLoader;
        }

        protected override void StartState()
        {
            screenManager.OpenScreen<LoadingScreenView>().SetLoadingText(string.Empty);
            // The timer delays the user-data request, and the loading screen stays up until
            // StopState closes all screens.
            coroutineHandler.StartTimer(2.5f, LoadAchievements);
        }

        protected override void StopState()
        {
            screenManager.CloseAllScreens();
        }

        private void LoadAchievements()
        {
            metaServer.LoadUserData(socialDataHolder.Id, socialDataHolder.Name, response =>
            {
                if (response.IsSuccess)
                {
                    achievementLoader.UpdateAchievements(response.Achievements, true);

                    if (response.Bonuses != null)
                    {
                        bonusLoader.UpdateBonuses(response.Bonuses);
                    }
                }

                // Reached on failure as well, so a failed request only skips the refresh and never
                // blocks the transition.
                LeaveState();
            });
        }

        private void LeaveState()
        {
            stateMachine.GoTo(StateId.GameDisconnection);
        }
    }
}
