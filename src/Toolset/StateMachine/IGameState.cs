/*
 * Game state with optional callbacks for start and stop, and a Dispose method.
 */
using System;

namespace Toolset.StateMachine
{
	public interface IGameState
	{
		void Start(Action onStartedCallback = null);

		void Stop(Action onStoppedCallback = null);

		void Dispose();
	}
}
