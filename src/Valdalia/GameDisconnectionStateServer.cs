/*
 * Server disconnection state whose shared work lives in its base class. Once that work reports its
 * actions done, the state moves to the restarting state.
 */
using Valdalia.Networking;
using Toolset.StateMachine;
using UnityEngine;


namespace Valdalia
{
    public class GameDisconnectionStateServer : BaseGameDisconnectionState<GameDisconnectionStateServer>
    {
        public GameDisconnectionStateServer(INetworkLauncherServer networkLauncherServer) : base(networkLauncherServer)
        {
        }

        private void GoToGameConnectionServerState()
        {
            stateMachine.GoTo(StateId.GameRestartingServer);
        }

        /// <summary>
        /// This hook from the base class sends the machine to StateId.GameRestartingServer.
        /// </summary>
        protected override void OnDisconnectionActionsDone()
        {
            GoToGameConnectionServerState();
        }
    }
}
