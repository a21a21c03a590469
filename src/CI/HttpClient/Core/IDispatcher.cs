using System;

namespace CI.HttpClient.Core
{
	/// <summary>
	/// Unity objects must be used from the main thread, so callbacks from other threads go through
	/// here.
	/// </summary>
	public interface IDispatcher
	{
		/// <summary>
		/// Queues an action on the main Unity thread
		/// </summary>
		void Enqueue(Action action);
	}
}
