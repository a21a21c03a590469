/*
 * Runs one state at a time. GoTo checks the pair of current and target ids against the map.
 * PerformTransition then stops the current state and, inside its stop callback, disposes it and
 * starts the next one.
 */
using System;
using UnityEngine;

namespace Toolset.StateMachine
{
	public class StateMachine : IStateMachine
	{
		private const string Tag = "StateMachine";

		private readonly IStateMap stateMap;
		
		private StateId currentStateId;
		
		private IGameState currentState;
		
		public StateMachine(IStateMap stateMap)
		{
			this.stateMap = stateMap;
		}
		
		public void GoTo(StateId stateId)
		{
			GameLogger.Log($"{Tag}: GoTo '{stateId}'");
			
			// Before any state has started, currentStateId holds the default StateId, so the map
			// needs a transition from that default for the first GoTo to pass.
			var transition = new StateTransition(currentStateId, stateId);
			
			if (!stateMap.IsTransitionExist(transition))
			{
				GameLogger.Error($"{Tag}: InvalidTransition '{currentStateId}' -> '{stateId}'");
				return;
			}

			PerformTransition(transition);
		}

		private void PerformTransition(StateTransition transition)
		{
			GameLogger.Log($"{Tag}: PerformTransition '{transition.StartStateId}' -> '{transition.TargetState}'");
		
			if (currentState == null)
			{
				StartState(transition.TargetState);
				return;
			}
			
			currentState.Stop(() =>
			{
				currentState.Dispose();			
				StartState(transition.TargetState);
			});
		}
		
		private void StartState(StateId stateId)
		{
			var state = stateMap.GetState(stateId);

			if (state == null)
			{
				GameLogger.Error($"{Tag}: StartState '{stateId}' NullReferenceException");
				return;
			}
			
			// The new state is recorded before Start runs, so a GoTo made from inside its start
			// sees the new id as current.
			SetCurrentState(stateId, state);
			
			state.Start();
		}
		
		private void SetCurrentState(StateId id, IGameState state)
		{
			currentStateId = id;			
			currentState = state;
		}
	}
}
