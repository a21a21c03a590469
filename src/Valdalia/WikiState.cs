/*
 * Menu state that opens the wiki screen and returns to the main menu on its back button. On exit
 * it unhooks that button and closes all screens.
 */
using Valdalia.UI;
using Toolset.StateMachine;


namespace Valdalia
{
    public class WikiState : BaseState<WikiState>
    {
        private readonly IScreenManager screenManager;
        private IWikiScreenView wikiScreenView;

        public WikiState(IScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }

        protected override void StartState()
        {
            wikiScreenView = screenManager.OpenScreen<WikiScreenView>();
            wikiScreenView.OnBackButtonClicked += WikiScreenView_OnBackButtonClicked;
        }

        protected override void StopState()
        {
            // Unhooked before the screens close, so the handler is attached only while this state
            // is active.
            wikiScreenView.OnBackButtonClicked -= WikiScreenView_OnBackButtonClicked;
            screenManager.CloseAllScreens();
        }

        #region callbacks

        private void WikiScreenView_OnBackButtonClicked()
        {
            stateMachine.GoTo(StateId.MainMenu);
        }

        #endregion
    }
}
