/*
 * Ends a game by moving straight to GameDisconnection as soon as the state is entered; leaving it
 * does nothing.
 */
using Toolset.StateMachine;

namespace Valdalia
{
    public class GameOverState : BaseState<GameOverState>
    {
        private const string Tag = "GameOverState";
        
        protected override void StartState()
        {
            ExitGame();
        }

        protected override void StopState()
        {
            
        }

        private void ExitGame()
        {
            stateMachine.GoTo(StateId.GameDisconnection);
        }
    }
}
