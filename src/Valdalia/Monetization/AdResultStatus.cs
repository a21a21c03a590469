/*
 * Result of showing an ad: failed or succeeded.
 */
namespace Valdalia.Monetization
{
	public enum AdResultStatus
	{
		Failed,
		Succeeded,
	}
}
