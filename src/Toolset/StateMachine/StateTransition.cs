/*
 * Pair of source and target ids that the state map compares by content. Hashes 1 and 2 give 13 +
 * 17 + 64 = 94, while the swapped pair gives 79, so direction counts.
 */
namespace Toolset.StateMachine
{
	public class StateTransition
	{
		public StateId StartStateId { get; }
		public StateId TargetState { get; }

		public StateTransition(StateId from, StateId to)
		{
			StartStateId = from;
			TargetState = to;
		}

		public override int GetHashCode()
		{
			return 13 + 17 * StartStateId.GetHashCode() + 32 * TargetState.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var transition = obj as StateTransition;
			
			return transition != null && StartStateId == transition.StartStateId && TargetState == transition.TargetState;
		}
	}
}
