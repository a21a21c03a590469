/*
 * Chooses whether response content is gathered whole or handed over as a stream.
 */
namespace CI.HttpClient
{
	public enum HttpCompletionOption
	{
		AllResponseContent,
		StreamResponseContent,
	}
}
