/*
 * Holds the battle-royale zone parameters as an editable Unity asset. It covers a list of radius
 * ratios in percents with a reduction count, the timers that pace the zone, and a per-second mass
 * loss with an offset. Every value is exposed read-only, and nothing here computes with or checks
 * them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BRZoneSettings", menuName = "Settings/BR/ZoneSettings")]
public class BRZoneSettings : ScriptableObject
{
    [Header("Radius settings (in percents)")]
    [SerializeField]
    private float[] zoneRadiusRatiosInPercents;

    [SerializeField]
    private int zoneReductionCount;

    public float[] ZoneRadiusRatiosInPercents { get { return zoneRadiusRatiosInPercents; } }
    public int ZoneReductionCount { get { return zoneReductionCount; } }

    [Header("Time settings")]
    [SerializeField]
    private float firstTimer = 3;

    [SerializeField]
    private float timeBeforeZoneStartMoving = 4;

    [SerializeField]
    private float timeBeforeLastZone = 40;

    [SerializeField]
    private float timeOfZoneMoving = 5;

    public float FirstTimer { get { return firstTimer; } }
    public float TimeBeforeZoneStartMoving { get { return timeBeforeZoneStartMoving; } }
    public float TimeOfZoneMoving { get { return timeOfZoneMoving; } }
    public float TimeBeforeLastZone { get { return timeBeforeLastZone;} }

    [Header("Bodies damage in second")]
    [SerializeField]
    private float massLostInPercents = 5;

    [SerializeField]
    private float massLostOffset = 1;

    public float MassLostInPercents { get { return massLostInPercents; } }
    public float MassLostOffset { get { return massLostOffset; } }
}
