/*
 * State machine that moves to the state named by a StateId.
 */
namespace Toolset.StateMachine
{
	public interface IStateMachine
	{
		void GoTo(StateId stateId);
	}
}
