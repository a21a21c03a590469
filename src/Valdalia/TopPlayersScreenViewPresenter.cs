/*
 * Drives the top players screen: it loads leaderboards through the loader, shows their names and
 * rows, and handles paging, sign-in and leaving. Loading starts in the constructor, but only when
 * the internet is reachable; otherwise a no-connection popup is shown whose callback repeats the
 * check. The loader answers with two events: one carries the current, previous and next
 * leaderboard names, and the other carries the rows. Paging clears the shown rows before asking
 * for another leaderboard, and Dispose resets the loader as well as unsubscribing.
 */
using System;
using Valdalia.Meta;
using Valdalia.Social;
using Valdalia.UI.Popup;

namespace Valdalia
{
    public class TopPlayersScreenViewPresenter
    {
        private readonly ITopPlayersScreenView topPlayersScreenView;
        private readonly ITopPlayersLeaderboardLoader topPlayersLeaderboardLoader;
        private readonly IInternetReachabilitySystemClient internetReachabilitySystemClient;
        private readonly IPopupFactory popupFactory;
        private readonly ISocialRegister socialRegister;
        /// <summary>
        /// Invoked only by the back button handler.
        /// </summary>
        private readonly Action exitStateCallback;
        
        public TopPlayersScreenViewPresenter(ITopPlayersScreenView topPlayersScreenView,
            ITopPlayersLeaderboardLoader topPlayersLeaderboardLoader,
            IInternetReachabilitySystemClient internetReachabilitySystemClient,
            IPopupFactory popupFactory, ISocialRegister socialRegister, Action exitStateCallback)
        {
            this.topPlayersLeaderboardLoader = topPlayersLeaderboardLoader;
            this.topPlayersScreenView = topPlayersScreenView;
            this.internetReachabilitySystemClient = internetReachabilitySystemClient;
            this.popupFactory = popupFactory;
            this.socialRegister = socialRegister;
            this.exitStateCallback = exitStateCallback;
            
            socialRegister.OnSignInSuccess += SocialRegister_OnSignInSuccess;
            topPlayersLeaderboardLoader.OnLeaderboardLoaded += TopPlayersLeaderboardLoader_OnLeaderboardLoaded;
            topPlayersLeaderboardLoader.OnCellsLoaded += TopPlayersLeaderboardLoader_OnCellsLoaded;
            topPlayersScreenView.OnPreviousLeaderboardButtonClicked += TopPlayersScreenView_OnPreviouseLeaderboardButtonClicked;
            topPlayersScreenView.OnNextLeaderboardButtonClicked += TopPlayersScreenView_OnNextLeaderboardButtonClicked;
            topPlayersScreenView.OnBackToMainMenuButtonClicked += TopPlayersScreenView_OnBackToMainMenuButtonClicked;
            topPlayersScreenView.OnGooglePlayButtonClicked += TopPlayersScreenView_OnGooglePlayButtonClicked;

            // Visible only while the user is not authenticated, and updated afterwards by
            // SocialRegister_OnSignInSuccess.
            topPlayersScreenView.SetVisibleGooglePlayButton(!socialRegister.IsUserAuthenticated());
            
            // Runs after all subscriptions are in place, so load events raised during this call
            // already reach the handlers.
            BeginLoadingActions();
        }

        public void Dispose()
        {
            socialRegister.OnSignInSuccess -= SocialRegister_OnSignInSuccess;
            // The loader is reset before its events are released.
            topPlayersLeaderboardLoader.Reset();
            topPlayersLeaderboardLoader.OnCellsLoaded -= TopPlayersLeaderboardLoader_OnCellsLoaded;
            topPlayersLeaderboardLoader.OnLeaderboardLoaded -= TopPlayersLeaderboardLoader_OnLeaderboardLoaded;
            topPlayersScreenView.OnPreviousLeaderboardButtonClicked -= TopPlayersScreenView_OnPreviouseLeaderboardButtonClicked;
            topPlayersScreenView.OnNextLeaderboardButtonClicked -= TopPlayersScreenView_OnNextLeaderboardButtonClicked;
            topPlayersScreenView.OnBackToMainMenuButtonClicked -= TopPlayersScreenView_OnBackToMainMenuButtonClicked;
            topPlayersScreenView.OnGooglePlayButtonClicked -= TopPlayersScreenView_OnGooglePlayButtonClicked;
        }

        /// <summary>
        /// Passes itself as the popup callback, so each retry checks reachability again and may
        /// open another popup.
        /// </summary>
        private void BeginLoadingActions()
        {
            if (internetReachabilitySystemClient.IsInternetReachable())
            {
                topPlayersLeaderboardLoader.LoadFirstLeaderboard();
            }
            else
            {
                popupFactory.CreateNoInternetConnectionPopup(BeginLoadingActions);
            }
        }
        
        /// <summary>
        /// Places are numbered by array order, so index 0 shows place 1 and index 4 shows place 5.
        /// </summary>
        private void AddCells(TopPlayer[] topPlayers)
        {
            for (int i = 0, size = topPlayers.Length; i < size; i++)
            {
                TopPlayer  topPlayer = topPlayers[i];
                topPlayersScreenView.AddLeaderboardCell(i + 1, topPlayer.PlayerName,
                    topPlayer.Score, topPlayer.IsLocal);
            }
        }
        
        private void TopPlayersScreenView_OnBackToMainMenuButtonClicked()
        {
            exitStateCallback?.Invoke();
        }

        private void TopPlayersScreenView_OnNextLeaderboardButtonClicked()
        {
            // Clears the rows first so rows from the old leaderboard don't mix with the next
            // one's.
            topPlayersScreenView.CleanLeaderboardCells();
            topPlayersLeaderboardLoader.LoadNextLeaderboard();
        }
        
        private void TopPlayersScreenView_OnPreviouseLeaderboardButtonClicked()
        {
            topPlayersScreenView.CleanLeaderboardCells();
            topPlayersLeaderboardLoader.LoadPreviouseLeaderboard();
        }
        
        private void TopPlayersLeaderboardLoader_OnLeaderboardLoaded(object sender, TopPlayersLeaderboardEventArgs eventArgs)
        {
            topPlayersScreenView.SetHeaderLeaderboardText(eventArgs.CurrentLeaderboardName);
            topPlayersScreenView.SetPreviousLeaderboardButtonText(eventArgs.PreviouseLeaderboardName);
            topPlayersScreenView.SetNextLeaderboardButtonText(eventArgs.NextLeaderboardName);
        }
        
        /// <summary>
        /// Hides the loading circle, then adds one row for each player.
        /// </summary>
        private void TopPlayersLeaderboardLoader_OnCellsLoaded(TopPlayer[] topPlayers)
        {
            topPlayersScreenView.TurnOffLoadingCircle();
            AddCells(topPlayers);
        }

        private void TopPlayersScreenView_OnGooglePlayButtonClicked()
        {
            socialRegister.SignIn();
        }

        private void SocialRegister_OnSignInSuccess(bool isSuccess)
        {
            topPlayersScreenView.SetVisibleGooglePlayButton(!isSuccess);
        }
    }
}
