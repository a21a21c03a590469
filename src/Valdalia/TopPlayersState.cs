/*
 * Menu state for the top players screen. On entry it hooks the back input, opens the screen and
 * creates a presenter with the leaderboard loader, reachability check, popup factory and social
 * register. On exit it unhooks the input, disposes the presenter and closes all screens.
 */
using Toolset.StateMachine;
using UnityEngine;
using UnityEngine.UI;
using Valdalia.Networking;
using Valdalia.Social;
using Valdalia.UI.Popup;

namespace Valdalia
{
    public class TopPlayersState : BaseState<TopPlayersState>
    {
        private readonly IScreenManager screenManager;
        private ITopPlayersScreenView topPlayersScreenView;

        private readonly ITopPlayersLeaderboardLoader topPlayersLeaderboardLoader;
        private readonly IInternetReachabilitySystemClient internetReachabilitySystemClient;
        private readonly IPopupFactory popupFactory;
        private readonly ISocialRegister socialRegister;
        private TopPlayersScreenViewPresenter topPlayersScreenViewPresenter;

        public TopPlayersState(
            IScreenManager screenManager,
            ITopPlayersLeaderboardLoader topPlayersLeaderboardLoader,
            IInternetReachabilitySystemClient internetReachabilitySystemClient,
            IPopupFactory popupFactory,
            ISocialRegister socialRegister)
        {
            this.screenManager = screenManager;
            this.topPlayersLeaderboardLoader = topPlayersLeaderboardLoader;
            this.internetReachabilitySystemClient = internetReachabilitySystemClient;
            this.popupFactory = popupFactory;
            this.socialRegister = socialRegister;
        }

        protected override void StartState()
        {
            InputManager.OnInputBack += InputManager_OnInputBack;
            topPlayersScreenView = screenManager.OpenScreen<TopPlayersScreenView>();
            // The presenter gets the same back handler, so it can return to the main menu the same
            // way the back input does.
            topPlayersScreenViewPresenter = new TopPlayersScreenViewPresenter(
                topPlayersScreenView,
                topPlayersLeaderboardLoader,
                internetReachabilitySystemClient,
                popupFactory,
                socialRegister,
                InputManager_OnInputBack);
        }

        protected override void StopState()
        {
            // Removing the handler from the static event stops a later back press from sending the
            // machine to the main menu after this state has ended.
            InputManager.OnInputBack -= InputManager_OnInputBack;
            topPlayersScreenViewPresenter.Dispose();
            screenManager.CloseAllScreens();
        }

        #region callbacks

        private void InputManager_OnInputBack()
        {
            stateMachine.GoTo(StateId.MainMenu);
        }

        #endregion
    }
}
