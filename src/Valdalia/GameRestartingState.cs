/*
 * Restarts a match search. It shows a "Restarting..." loading screen, then lets the base class
 * stop the network connection and unload unused assets, and once both are done moves to
 * GameConnection instead of the main menu.
 */
using Valdalia.Networking;
using Toolset.StateMachine;

namespace Valdalia
{
    public class GameRestartingState : BaseGameDisconnectionState<GameRestartingState>
    {
        private const string RestartingText = "Restarting...";
        private readonly IScreenManager screenManager;

        public GameRestartingState(INetworkLauncherClient networkLauncherClient, IScreenManager screenManager): base(networkLauncherClient)
        {
            this.screenManager = screenManager;
        }

        protected override void StartState()
        {
            // The loading screen is opened before base.StartState begins the shutdown, so it
            // covers the whole teardown; StopState closes all screens.
            CreateLoadingScreen();
            base.StartState();
        }
        
        protected override void StopState()
        {
            CloseAllScreens();
            base.StopState();
        }

        private void CreateLoadingScreen()
        {
            screenManager.OpenScreen<LoadingScreenView>(null).SetLoadingText(RestartingText);
        }

        private void CloseAllScreens()
        {
            screenManager.CloseAllScreens();
        }

        protected override void OnDisconnectionActionsDone()
        {
            GoToConnectionState();
        }

        private void GoToConnectionState()
        {
            stateMachine.GoTo(StateId.GameConnection);
        }
    }
}
