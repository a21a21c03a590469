/*
 * Client build check results; Failed is the same value as InvalidResponse.
 */
namespace Valdalia
{
    public enum BuildVersionStateClient
    {
        Actual,
        NotActualButCanBePlayed,
        Deprecated,
        InvalidResponse,
        Failed = InvalidResponse
    }
}
