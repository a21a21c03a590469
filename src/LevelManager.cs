/*
 * Sets up the level for the scene through a static Instance, with settings and the food generator
 * injected through Zenject. Separate calls fill the level: food comes from the generator, shelters
 * come from the first spawnable-object entry, and every other entry is spawned as items. Each
 * object is placed at a random point in the spawn zone, and each entry's count comes from the
 * level area and the entry's density.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System.Linq;
using Valdalia;

public class LevelManager : MonoBehaviour, ILevelManager {
    private const string Tag = "LevelManager";
    [SerializeField]
    private Background background;

    private const float foodBorder = 1f;

    private float             respawnTime;
    private int               respawnCount;

    public static LevelManager Instance { get; private set; }

    public float LevelSideSize => levelSettings.LevelSideSize;
    public Vector3 SpawnZoneCenter => levelSettings.SpawnZoneCenter;
    public float SpawnZoneSideSize => levelSettings.SpawnZoneSideSize;

    private FoodGenerator        foodGenerator;
    private LevelSettings       levelSettings;
    private LevelObjectData     levelObjectData;
    private LevelObjectSpawner  objectSpawner;

    private Queue               objectToRespawn;

    private IEnumerator         respawnTimer;
    
    [Inject]
    public void Construct(LevelSettings levelSettings, LevelObjectData levelObjectData, FoodGenerator foodGenerator) {
        this.levelSettings    = levelSettings;
        this.levelObjectData  = levelObjectData;
        this.foodGenerator    = foodGenerator;
    }
    
    private void Awake () {
        // A second LevelManager destroys only this component and leaves the first one as Instance.
        if(Instance != null) {
            Debug.LogError($"More than one LevelManager found in the scene");
            Destroy(this);
            return;
        }
        Instance = this;
    }
    
    public void PrepareFoodMap() {
        foodGenerator.GenerateMap();
    }

    public void PrepareItemsObjectsMap() {
        SpawnLevelObjects(levelObjectData.SpawnableObjects.Skip(1));
    }

    public void PrepareSheltersMap() {
        SpawnSingleItem(levelObjectData.SpawnableObjects[0]);
    }
    
    /// <summary>
    /// The static helpers go through Instance, so Awake must have run and Construct must have
    /// injected the settings before they are called.
    /// </summary>
    public static Vector2 GetRandomPosition(float borderOffset) {
        return Instance.levelSettings.GetRandomPosition(borderOffset);
    }

    Vector2 ILevelManager.GetRandomPosition(float borderOffset) {
        var randomPosition = GetRandomPosition(borderOffset);

        return randomPosition;
    }

    public static Vector2 GetRandomPositionForSpawn(float borderOffset) {
        Vector3 center = Instance.SpawnZoneCenter;
        // Shrinks the square by the offset on each side; e.g. a side of 50 and an offset of 1 give
        // a 48-wide square around the spawn-zone centre, with z dropped from the result.
        float size = Instance.SpawnZoneSideSize - borderOffset * 2;
        var bounds = new Bounds(center, new Vector3(size, size, 0));

        return Vector3.right * UnityEngine.Random.Range(bounds.min.x, bounds.max.x) +
               Vector3.up    * UnityEngine.Random.Range(bounds.min.y, bounds.max.y);
    }
    
    
    
    private void SpawnLevelObjects(IEnumerable<SpawnableObject> data) {
        foreach (var item in data) {
            SpawnSingleItem(item);
        }
    }

    private void SpawnSingleItem(SpawnableObject item) {
        float levelArea = LevelSideSize * LevelSideSize;
        float density   = item.Density;
        // The count scales with level area and density by a factor of 0.1; e.g. a side of 100 and
        // a density of 0.05 give floor(10000 × 0.05 × 0.1) = 50 objects.
        int   count     = Mathf.FloorToInt(levelArea * density * 0.1f);
        
        for (int i = 1; i <= count; i++) {
            // Every object lands in the spawn zone rather than across the whole level, kept one
            // unit inside its edge.
            var position = GetRandomPositionForSpawn(1);
            LevelObjectSpawner.SpawnObject(item.Data, position);
        }
    }
}
