/*
 * Contract for a ping counter that is switched on and off by two calls.
 */
namespace Valdalia
{
	public interface IPingCounter
	{
		void StartCounting();

		void StopCounting();
	}
}
