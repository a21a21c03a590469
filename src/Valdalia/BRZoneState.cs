/*
 * Zone phases, ordered from no zone through waiting to a moving zone.
 */
namespace Valdalia
{
    public enum BRZoneState
    {
        None,
        WaitingForFirstZone,
        WaitingForZoneMoving,
        ZoneMoving
    }
}
