/*
 * Describes the square level: its side length, its border width, and a spawn zone given as a
 * center and side size. Callers can move the spawn zone with SetSpawnArea, and it resets to the
 * whole level at the origin whenever the asset is disabled. GetRandomPosition returns a point
 * inside the level, inset by an offset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelSettings", menuName = "Settings/Level/LevelSettings")]
public partial class LevelSettings : ScriptableObject
{
    private const string Tag = "LevelSettings";

    [SerializeField]
    [Header("Level size settings:")]
    private float levelSideSize;
    [SerializeField]
    private float levelBorderSize;

    private float spawnZoneSideSize;

    public float LevelSideSize
    {
        get
        {
            return levelSideSize;
        }
    }

    public float LevelBorderSize
    {
        get
        {
            return levelBorderSize;
        }
    }

    public Vector3 SpawnZoneCenter
    {
        get
        {
            return spawnZoneCenter;
        }
    }

    /// <summary>
    /// A stored side size of zero is treated as unset and replaced by the level side size on the
    /// first read.
    /// </summary>
    public float SpawnZoneSideSize
    {
        get
        {
            if (spawnZoneSideSize == 0)
            {
                spawnZoneSideSize = levelSideSize;
            }
            return spawnZoneSideSize;
        }
    }

    /// <summary>
    /// These defaults are side 100, border 10 and the center at the origin. Values serialized in
    /// the asset replace them when it loads.
    /// </summary>
    public LevelSettings()
    {
        levelSideSize = 100;
        levelBorderSize = 10;
        spawnZoneCenter = Vector3.zero;
    }

    private void OnDisable()
    {
        ResetSpawnArea();
    }

    public void SetSpawnArea(Vector3 center, float sideSize)
    {
        spawnZoneCenter = center;
        spawnZoneSideSize = sideSize;
    }

    public void ResetSpawnArea()
    {
        SetSpawnArea(Vector3.zero, levelSideSize);
    }

    /// <summary>
    /// The bounds come from half the level side minus the offset, around the origin, and ignore the
    /// spawn zone. Example: side 100 and offset 10 give x and y in -40 to 40.
    /// </summary>
    public Vector2 GetRandomPosition(float borderOffset)
    {
        float sideSize = ((LevelSideSize * 0.5f) - (borderOffset));

        return Vector3.right * Random.Range(sideSize * -1, sideSize) + Vector3.up * Random.Range(sideSize * -1, sideSize);
    }
}
