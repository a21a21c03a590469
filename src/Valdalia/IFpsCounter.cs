/*
 * Frame-rate counter that can be started and stopped.
 */
namespace Valdalia
{
	public interface IFpsCounter
	{
		void StartCount();

		void StopCount();
	}
}
