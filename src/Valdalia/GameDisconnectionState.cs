/*
 * Returns to the main menu once the base class has shut down the network and unloaded unused
 * assets. On leaving, it stops the ping and FPS counters after the base has unsubscribed from the
 * launcher's shutdown event.
 */
using Valdalia.Networking;
using Toolset.StateMachine;

namespace Valdalia
{
    public class GameDisconnectionState : BaseGameDisconnectionState<GameDisconnectionState>
    {
        private readonly IPingCounter pingCounter;
        private readonly IFpsCounter fpsCounter;

        public GameDisconnectionState(INetworkLauncherClient networkLauncherClient, IPingCounter pingCounter,
            IFpsCounter fpsCounter)
            : base(networkLauncherClient)
        {
            this.pingCounter = pingCounter;
            this.fpsCounter = fpsCounter;
        }

        protected override void StopState()
        {
            base.StopState();
            pingCounter.StopCounting();
            fpsCounter.StopCount();
        }

        protected override void OnDisconnectionActionsDone()
        {
            GoToMainMenu();
        }

        private void GoToMainMenu()
        {
            stateMachine.GoTo(StateId.MainMenu);
        }
    }
}
