/*
 * Asset for effect pools, created from the Settings/Pools/EffectsPool menu, that stores a prefab
 * array and an int-to-int map. Setters fill both fields and CleanUp empties them.
 */
using System;
using System.Collections.Generic;
using SerializableCollections;
using UnityEngine;

[CreateAssetMenu(fileName = "EffectsPoolSettings", menuName = "Settings/Pools/EffectsPool")]
public class EffectsPoolSettings : ScriptableObject
{
    #region Serializable Classes

    /// <summary>
    /// Concrete non-generic subclass, since Unity's serializer does not store open generic types.
    /// </summary>
    [Serializable]
    public class IntIntSerializableDictionary : SerializableDictionary<int, int> { }

    #endregion Serializable Classes

    #region Public Properties

    /// <summary>
    /// Returns the stored instance, so changes made through it change the asset.
    /// </summary>
    public IntIntSerializableDictionary VfxMap
    {
        get
        {
            return vfxMap;
        }
    }

    public EffectPoolObject[] VfxPrefabs
    {
        get
        {
            return vfxPrefabs;
        }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Cleans up.
    /// </summary>
    public void CleanUp()
    {
        vfxMap.Clear();
        // VfxPrefabs returns null until SetVfxPrefabArray is called.
        vfxPrefabs = null;
    }

    /// <summary>
    /// Sets VFX prefab array.
    /// </summary>
    /// <param name="array">Array.</param>
    public void SetVfxPrefabArray(EffectPoolObject[] array)
    {
        vfxPrefabs = array;
    }

    /// <summary>
    /// Sets VFX map.
    /// </summary>
    /// <param name="vfxMap">VFX map.</param>
    public void SetVfxMap(Dictionary<int, int> vfxMap)
    {
        // Adds to existing entries without clearing them; call CleanUp first to replace the map. A
        // null argument throws.
        foreach (KeyValuePair<int, int> kvp in vfxMap)
        {
            this.vfxMap.Add(kvp.Key, kvp.Value);
        }
    }

    #endregion Public Methods

    #region Serializable Fields

    [SerializeField] private EffectPoolObject[] vfxPrefabs;
    [SerializeField] private IntIntSerializableDictionary vfxMap = new IntIntSerializableDictionary();

    #endregion Serializable Fields
}
