/*
 * Part of LevelSettings holding its private spawn zone centre.
 */
using UnityEngine;

public partial class LevelSettings
{
    private Vector3 spawnZoneCenter;
}
