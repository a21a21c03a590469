/*
 * Server state that starts the Bolt connection and, once the launcher reports that the start is
 * done, moves on to the battle royale lobby state.
 */
using Valdalia.Networking;
using Toolset.StateMachine;


namespace Valdalia
{
    public class ConnectionStateServer : BaseState<ConnectionStateServer>
    {
        private readonly INetworkLauncherServer networkLauncher;

        public ConnectionStateServer(INetworkLauncherServer networkLauncher)
        {
            this.networkLauncher = networkLauncher;
        }

        protected override void StartState()
        {
            // Subscribed before StartConnection so that a completion raised during that call is
            // still handled.
            networkLauncher.OnBoltStartDone += NetworkLauncher_OnBoltServerStartDone;
            networkLauncher.StartConnection(null);
        }

        protected override void StopState()
        {
            // Unsubscribing stops a later start event from forcing a transition after this state
            // has ended.
            networkLauncher.OnBoltStartDone -= NetworkLauncher_OnBoltServerStartDone;
        }

        #region callbacks

        private void NetworkLauncher_OnBoltServerStartDone()
        {
            stateMachine.GoTo(StateId.BRLobbyServer);
        }

        #endregion
    }
}
