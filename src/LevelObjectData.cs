/*
 * Serves as the level's catalogue of item, action and effect data and resolves lookups by a shared
 * global id. When the asset is validated, each list is deduplicated and each item's ability is
 * pulled into the effects or actions list. Items, actions and effects are then numbered from zero
 * in that order, so each list holds a contiguous id block. The same pass rebuilds the effects pool
 * map from the effect prefabs and gives each food prefab its array index as a pool id. Lookups
 * pick the list whose first and last ids bracket the id, then scan it.
 */
using System.Collections.Generic;
using SerializableCollections;
using UnityEngine;
using Valdalia;
using Rand = UnityEngine.Random;
using BDebug = UnityEngine.Debug;

[System.Serializable]
public class SpawnableObject
{
    public BaseSpawnableObjectData Data;
    public float Density;
}

/// <summary>
/// GetRandomFoodObject picks uniformly and does not read Probabilty.
/// </summary>
[System.Serializable]
public class ProbabilitySpawnableObject
{
    public BaseSpawnableObjectData Data;
    public float Probabilty;
}

[CreateAssetMenu(fileName = "LevelObjects", menuName = "Installers/LevelObjectsData")]
public class LevelObjectData : ScriptableObject
{
    private const string Tag = "LevelObjectData";

    [SerializeField]
    [Header("Objects will be created at start game")]
    private float foodDensity = 0.016f;

    [Header("Pool settings")]
    [SerializeField]
    private EffectsPoolSettings effectsPoolSettings;

    [SerializeField]
    private FoodQuadSettings foodQuadSettings;

    /// <summary>
    /// This value and the minimum below go to RegenerateFoodQuadSettingsFile, and the inspector
    /// limits both to 0 to 64.
    /// </summary>
    [Range(0, 64)]
    [SerializeField]
    private int maxAllowedFoodPerQuad;

    [SerializeField]
    [Range(0, 64)]
    private int minAllowedFoodPerQuad;

    [SerializeField]
    private ProbabilitySpawnableObject[] foodObjects;

    [SerializeField]
    private SpawnableObject[] spawnableObjects;

    [SerializeField]
    [Header("All objects in game")]
    private List<BaseItemData> items = new List<BaseItemData>();

    [SerializeField]
    private List<ActionData> actions = new List<ActionData>();

    [SerializeField]
    private List<BaseEffectData> effects = new List<BaseEffectData>();

    public ProbabilitySpawnableObject[] FoodObjects { get { return foodObjects; } }

    public SpawnableObject[] SpawnableObjects { get { return spawnableObjects; } }

    public int MaxAllowedFoodPerQuad { get { return maxAllowedFoodPerQuad; } }
    public int MinAllowedFoodPerQuad { get { return minAllowedFoodPerQuad; } }

    public List<BaseItemData> Items { get { return items; } }
    public List<ActionData> Actions { get { return actions; } }
    public List<BaseEffectData> Effects { get { return effects; } }

    public float FoodDensity {get{return foodDensity;}}

    /// <summary>
    /// Unity calls this when the asset loads or is edited. Renumbering runs first because it can
    /// add and remove effects, and the pool map built next is keyed by each effect's final position
    /// in the list.
    /// </summary>
    public void OnValidate()
    {
        UpdateObjectsId();
        SetupEffectsPool();
        UpdateFoodClientPoolIds();
    }

    public void GenerateFoodMap()
    {
        foodQuadSettings.RegenerateFoodQuadSettingsFile(maxAllowedFoodPerQuad, minAllowedFoodPerQuad);
    }

    /// <summary>
    /// Rand.Range with int arguments excludes the upper bound, so with 3 entries randomId is 0, 1
    /// or 2. An empty array logs a warning and returns null.
    /// </summary>
    public ProbabilitySpawnableObject GetRandomFoodObject()
    {
        int listLength = foodObjects.Length;

        if (listLength > 0)
        {
            int randomId = Rand.Range(0, listLength);
            return foodObjects[randomId];
        }

        GameLogger.Warning("LevelObjectData: GetRandomFoodObject Trying to get empty list");
        return null;
    }

    /// <summary>
    /// An id that resolves to an action, an effect or nothing logs an error and returns null.
    /// </summary>
    public ISpawnableObjectData GetSpawnableObjectData(int objectId)
    {
        IObjectData objectData = GetObjectData(objectId);

        BaseSpawnableObjectData spawnableObject = objectData as BaseSpawnableObjectData;
        if (spawnableObject != null)
        {
            return spawnableObject;
        }
        else
        {
            GameLogger.Error(string.Format("{0}, GetSpawnableObjectData: Object data <{1}> is not spawnable! Check what went wrong!", Tag, objectData));
            return null;
        }
    }

    /// <summary>
    /// Ids outside 0 to total count minus one are rejected first, then items, actions and effects
    /// are tried in that order by first and last id. Example: 3 items, 2 actions and 4 effects get
    /// ids 0-2, 3-4 and 5-8, so id 4 misses items and resolves in actions. This depends on the
    /// contiguous blocks UpdateObjectsId assigns.
    /// </summary>
    public IObjectData GetObjectData(int objectId)
    {
        var maxLenght = GetObjectsCount() - 1;

        if (objectId > maxLenght || objectId < 0)
        {
            GameLogger.Error("LevelObjectData ObjectData objectId value error");
            return null;
        }
        if (items.Count > 0 && items.FirstItem().Id <= objectId && items.LastItem().Id >= objectId)
        {
            return GetObjectData(objectId, items.CastList<BaseItemData, BaseObjectData>());
        }
        if (actions.Count > 0 && actions.FirstItem().Id <= objectId && actions.LastItem().Id >= objectId)
        {
            return GetObjectData(objectId, actions.CastList<ActionData, BaseObjectData>());
        }
        if (effects.Count > 0 && effects.FirstItem().Id <= objectId && effects.LastItem().Id >= objectId)
        {
            return GetObjectData(objectId, effects.CastList<BaseEffectData, BaseObjectData>());
        }

        return null;
    }

    /// <summary>
    /// The bounds are the first and last item ids, not the list count, and a matching id is then
    /// found by scanning.
    /// </summary>
    public BaseItemData GetItemData(int itemId)
    {
        if (items.Count == 0)
        {
            GameLogger.Error("LevelObjectData GetItemData items array is empty");
            return null;
        }

        int minIndex = items.FirstItem().Id;
        int maxIndex = items.LastItem().Id;
        if (itemId > maxIndex || itemId < minIndex)
        {
            GameLogger.Error("LevelObjectData GetItemData itemId value error");
            return null;
        }

        return GetObjectData(itemId, items.CastList<BaseItemData, BaseObjectData>()) as BaseItemData;
    }

    public ActionData GetActionData(int actionId)
    {
        if (actions.Count == 0)
        {
            GameLogger.Error("LevelObjectData GetActionData actions array is empty");
            return null;
        }

        int minIndex = actions.FirstItem().Id;
        int maxIndex = actions.LastItem().Id;
        if (actionId > maxIndex || actionId < minIndex)
        {
            GameLogger.Error("LevelObjectData GetActionData actionId value error");
            return null;
        }

        return GetObjectData(actionId, actions.CastList<ActionData, BaseObjectData>()) as ActionData;
    }

    public BaseEffectData GetEffectData(int effectId)
    {
        if (effects.Count == 0)
        {
            GameLogger.Error("LevelObjectData GetEffectData effects array is empty");
            return null;
        }

        int minIndex = effects.FirstItem().Id;
        int maxIndex = effects.LastItem().Id;    
        if (effectId > maxIndex || effectId < minIndex)
        {
            GameLogger.Error("LevelObjectData GetEffectData effectId value error");
            return null;
        }

        return GetObjectData(effectId, effects.CastList<BaseEffectData, BaseObjectData>()) as BaseEffectData;
    }

    /// <summary>
    /// This indexes effects by position in the list, not by global id.
    /// </summary>
    public BaseEffectData GetEffectDataByLocalId(int effectLocalId)
    {
        if (effects.Count == 0)
        {
            GameLogger.Error("LevelObjectData GetEffectDataByLocalId effects array is empty");
            return null;
        }

        int minIndex = 0;
        int maxIndex = effects.Count-1;
        if (effectLocalId > maxIndex || effectLocalId < minIndex)
        {
            GameLogger.Error("LevelObjectData GetEffectData effectId value error");
            return null;
        }

        return effects[effectLocalId];
    }

    /// <summary>
    /// Converts a global id to a list position by subtracting the first effect's id. Example: with
    /// effects numbered 5-8, id 7 gives 2, and GetEffectDataByLocalId(2) maps back to it. Data not
    /// in the list gives -1.
    /// </summary>
    public int GetEffectDataLocalId(BaseEffectData data)
    {
        if (effects.Contains(data))
        {
            int minIndex = effects.FirstItem().Id;

            return data.Id - minIndex;
        }
        return -1;
    }

    /// <summary>
    /// Every non-null item prefab gets the GameTags.Item tag, and null slots are skipped with a
    /// warning.
    /// </summary>
    public void ChangeItemsTag()
    {
        UpdateObjectsTag(items.CastList<BaseItemData, BaseSpawnableObjectData>(), GameTags.Item);
    }

    /// <summary>
    /// Null slots are included in this count, which GetObjectData uses as the upper bound for a
    /// global id.
    /// </summary>
    private int GetObjectsCount()
    {
        return items.Count + actions.Count + effects.Count;
    }

    /// <summary>
    /// An id outside the list's first and last ids logs an error. Otherwise the list is scanned for
    /// an exact Id match, and null is returned if none matches.
    /// </summary>
    private IObjectData GetObjectData(int objectId, IList<BaseObjectData> objectData)
    {
        if (objectId < GetFirstIdOfList(objectData) || objectId > GetLastIdOfList(objectData))
        {
            GameLogger.Error("LevelObjectData ObjectData objectId is out of range");
            return null;
        }

        foreach (var item in objectData)
        {
            if (item.Id == objectId)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Items are deduplicated before their abilities are pulled so each item is read once. Actions
    /// and effects are deduplicated afterwards because the inspector may already hold copies, even
    /// though the pull adds only missing entries.
    /// </summary>
    private void UpdateObjectsId()
    {
        GameLogger.Log("LevelObjectData: UpdateObjectsId");

        //Items
        CheckListForSameElements(items);

        SetEffectsAndActionsFromItems();

        //Actions
        CheckListForSameElements(actions);

        //Effects
        CheckListForSameElements(effects);

        // One counter shared by the three calls makes each list's block start where the previous
        // one ended. GetObjectData's range checks rely on this items, actions, effects order.
        int lastId = 0;

        UpdateObjectsId(items.CastList<BaseItemData, BaseObjectData>(), ref lastId);
        UpdateObjectsId(actions.CastList<ActionData, BaseObjectData>(), ref lastId);
        UpdateObjectsId(effects.CastList<BaseEffectData, BaseObjectData>(), ref lastId);
    }

    private void UpdateObjectsTag(IEnumerable<BaseSpawnableObjectData> objects, string tag)
    {
        int totalLen = 0;

        foreach (var item in objects)
        {
            totalLen++;
            if (item == null)
            {
                GameLogger.Warning(string.Format("{0} Empty slot index {1}", Tag, totalLen));
                continue;
            }

            item.Prefab.tag = tag;
        }
    }

    private void UpdateObjectsId(IEnumerable<BaseObjectData> objects, ref int lastId)
    {
        int totalLen = 0;

        foreach (var item in objects)
        {
            // The counter advances before the null check, so the warning reports a 1-based slot
            // position.
            totalLen++;
            if (item == null)
            {
                GameLogger.Warning(string.Format("{0} Empty slot index {1}", Tag, totalLen));
                continue;
            }

            // Null slots get no id and do not advance lastId, so ids stay consecutive over
            // non-null entries.
            item.SetId(lastId);
            lastId++;
        }
    }

    /// <summary>
    /// Each item's AbilityData goes into effects if it is a BaseEffectData, otherwise into actions
    /// if it is an ActionData, and other types are ignored. Contains stops the same asset from
    /// being added twice.
    /// </summary>
    private void SetEffectsAndActionsFromItems()
    {
        foreach (BaseItemData item in items)
        {
            if (item == null)
            {
                continue;
            }

            var logicData = item.AbilityData;
            if (logicData != null)
            {
                if((logicData as BaseEffectData)!=null)
                {
                    BaseEffectData effect = logicData as BaseEffectData;
                    if (!effects.Contains(effect))
                    {
                        effects.Add(effect);
                    }
                }
                else if((logicData as ActionData) != null)
                {
                    ActionData action = logicData as ActionData;
                    if (!actions.Contains(action))
                    {
                        actions.Add(action);
                    }
                }
            }
        }
    }

    /// <summary>
    /// On the first equal pair, the later copy is removed and the whole scan restarts, because the
    /// removal shifts indices and makes the cached count stale. Example: [A, B, A, A] loses index
    /// 2, then [A, B, A] loses index 2 again, leaving [A, B]. The default comparer also treats two
    /// null slots as equal.
    /// </summary>
    private void CheckListForSameElements<T>(IList<T> list)
    {
        if (list != null && list.Count > 1)
        {
            for (int index = 0, count = list.Count; index < count; index++)
            {
                for (int index2 = index + 1; index2 < count; index2++)
                {
                    if (EqualityComparer<T>.Default.Equals(list[index], list[index2]))
                    {
                        GameLogger.Warning(string.Format("{0} Object <{1}> already exist in list <{2}>", Tag, list[index], list));
                        list.RemoveAt(index2);
                        CheckListForSameElements(list);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// An empty list gives 0 here and in GetLastIdOfList, so only id 0 passes the range check, and
    /// the scan then finds nothing.
    /// </summary>
    private int GetFirstIdOfList(IList<BaseObjectData> list)
    {
        if (list.Count > 0)
        {
            return list.FirstItem().Id;
        }
        return 0;
    }

    private int GetLastIdOfList(IList<BaseObjectData> list)
    {
        if (list.Count > 0)
        {
            return list.LastItem().Id;
        }
        return 0;
    }

    /// <summary>
    /// Clears the pool settings and rebuilds them. Each distinct VFX prefab among the EffectData
    /// entries gets one slot, and the map links an effect's list position to its slot. Example: [E0
    /// with P, E1 not EffectData, E2 with P, E3 with Q] gives prefabs [P, Q] and map {0:0, 2:0,
    /// 3:1}.
    /// </summary>
    private void SetupEffectsPool()
    {
        if(effectsPoolSettings == null)
        {
            return;
        }

        effectsPoolSettings.CleanUp();

        List<EffectPoolObject> prefabList = new List<EffectPoolObject>();
        Dictionary<int, int> effectsListToPoolMap = new Dictionary<int, int>();

        for (int i = 0, count = effects.Count; i < count; i++)
        {
            EffectData effectData = effects[i] as EffectData;
            if (effectData != null)
            {
                EffectPoolObject prefab = effectData.VfxPrefab;
                if (prefab == null)
                {
                    continue;
                }

                if (!prefabList.Contains(prefab))
                {
                    prefabList.Add(prefab);
                }

                effectsListToPoolMap.Add(i, prefabList.IndexOf(prefab));
            }
        }

        effectsPoolSettings.SetVfxPrefabArray(prefabList.ToArray());
        effectsPoolSettings.SetVfxMap(effectsListToPoolMap);
    }

    /// <summary>
    /// A food object's position in FoodObjects becomes the pool id of its prefab's FoodClient, so
    /// reordering the array changes those ids.
    /// </summary>
    private void UpdateFoodClientPoolIds()
    {
        for (int i = 0; i < FoodObjects.Length; i++)
        {
            FoodObjects[i].Data.Prefab.GetComponent<FoodClient>().SetPoolId(i);
        }
    }
}
