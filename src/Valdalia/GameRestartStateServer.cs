/*
 * Server state, run between matches, that decides what the server does next. On entry it asks the
 * build version checker for a result. In the callback it picks the idle state if the build is not
 * actual, the waiting-for-shutdown state if the session counter asks for it, and otherwise a new
 * connection.
 */
using Toolset.StateMachine;


namespace Valdalia
{
    public class GameRestartStateServer : BaseState<GameRestartStateServer>
    {
        private readonly IBuildVersionCheckerServer buildVersionCheckerServer;
        private readonly ISessionGameCounterServer sessionGameCounterServer;

        public GameRestartStateServer(IBuildVersionCheckerServer buildVersionCheckerServer, ISessionGameCounterServer sessionGameCounterServer)
        {
            this.buildVersionCheckerServer = buildVersionCheckerServer;
            this.sessionGameCounterServer = sessionGameCounterServer;
        }


        protected override void StartState()
        {
            CheckBuildVersion();
        }

        protected override void StopState()
        {
        }

        private bool IsNeedShutdown()
        {
            return sessionGameCounterServer.IsNeedShutdown;
        }

        #region callbacks

        private void CheckBuildVersion()
        {
            // The result arrives through CheckBuildVersionCallback, and the state makes no
            // transition until then.
            buildVersionCheckerServer.CheckBuildVersion(CheckBuildVersionCallback);
        }

        private void CheckBuildVersionCallback(BuildVersionStateServer buildVersionStateServer)
        {
            // The version check comes first, so an outdated build goes idle even when a shutdown
            // is also due.
            if (buildVersionStateServer == BuildVersionStateServer.NotActual)
            {
                GoToIdleGameState();
                return;
            }

            if (IsNeedShutdown())
            {
                GoToWaitingToShutdownState();
                return;
            }

            GoToConnectionState();
        }

        #endregion

        #region Transitions

        private void GoToWaitingToShutdownState()
        {
            stateMachine.GoTo(StateId.WaitingForShutdownServer);
        }

        private void GoToConnectionState()
        {
            stateMachine.GoTo(StateId.GameConnectionServer);
        }

        private void GoToIdleGameState()
        {
            stateMachine.GoTo(StateId.IdleGameServer);
        }

        #endregion



    }
}
