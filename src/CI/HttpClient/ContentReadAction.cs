/*
 * Names the two ways an IHttpContent body is read: multipart or single.
 */
namespace CI.HttpClient
{
	public enum ContentReadAction
	{
		Multipart,
		Single
	}
}
