/*
 * Lookup table of allowed transitions and of state factories keyed by StateId.
 */
using System;
using System.Collections.Generic;

namespace Toolset.StateMachine
{
	public abstract class BaseStateMap : IStateMap
	{
		private readonly Dictionary<StateId, StateFactory> states;
		private readonly HashSet<StateTransition> transitions;

		protected BaseStateMap(Dictionary<StateId, StateFactory> states, HashSet<StateTransition> transitions)
		{
			this.states = states;
			this.transitions = transitions;
		}

		public bool IsTransitionExist(StateTransition transition)
		{
			// Matching relies on StateTransition's equality by content, not on reference identity.
			return transitions.Contains(transition);
		}

		public IGameState GetState(StateId stateId)
		{
			// Invokes the factory on every call, so each lookup may build a fresh state; an
			// unknown id yields null.
			return states.ContainsKey(stateId) ? states[stateId]() : null;
		}

		protected delegate IGameState StateFactory(); // factory for state creation
	}
}
