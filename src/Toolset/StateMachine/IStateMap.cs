/*
 * Tells whether a transition exists and which state an id names.
 */
namespace Toolset.StateMachine
{
	public interface IStateMap
	{
		bool IsTransitionExist(StateTransition transition);

		IGameState GetState(StateId stateId);
	}
}
