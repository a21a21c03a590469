/*
 * Immutable payload that carries the next zone circle, the seconds until it starts moving and the
 * zone's ordinal number, as handed to BRZoneManagerClient when a waiting-state event arrives.
 */
using UnityEngine;

namespace Valdalia
{
    public class BRSetWaitingForZoneMovingStateArgs
    {
        public Vector2 NewCenter { get; }
        public float NewRadius { get; }
        public float TimeToStartMovingZone { get; }
        public int ZoneNumber { get; }

        public BRSetWaitingForZoneMovingStateArgs(Vector2 newCenter, float newRadius, float timeToStartMovingZone, int zoneNumber)
        {
            NewCenter = newCenter;
            NewRadius = newRadius;
            TimeToStartMovingZone = timeToStartMovingZone;
            ZoneNumber = zoneNumber;
        }
    }
}
