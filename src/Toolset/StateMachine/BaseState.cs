/*
 * Base for states: Start and Stop each run the subclass hook and then the optional callback,
 * synchronously. Zenject fills stateMachine by injection, and Factory lets Zenject create T.
 */
using System;
using Zenject;

namespace Toolset.StateMachine
{
	public abstract class BaseState<T> : IGameState
	{
		[Inject]
		protected IStateMachine stateMachine;

		protected abstract void StartState();
		protected abstract void StopState();
	
		public void Start(Action onStartedCallback = null)
		{
			StartState();
			onStartedCallback?.Invoke();
		}

		public void Stop(Action onStoppedCallback = null)
		{
			StopState();
			onStoppedCallback?.Invoke();
		}
		
		public virtual void Dispose()
		{
		}
    
		public class Factory : PlaceholderFactory<T> { }	
	}
}
