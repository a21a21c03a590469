/*
 * Server build check results: actual, not actual or invalid response.
 */
namespace Valdalia
{
    public enum BuildVersionStateServer
    {
        Actual,
        NotActual,
        InvalidResponse
    }
}
