/*
 * Serializable drop configuration: timing values, a weighted list of items that can drop and a
 * percent chance of a double drop. Each item entry copies its asset name into a hidden name field
 * during validation, and the container runs that step for every non-null entry.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [Serializable]
    public class DropItemsInfo
    {
        [HideInInspector]
        public string name;
        public BaseSpawnableObjectData ItemData;
        /// <summary>
        /// Relative weight, not a percent; DropData divides by the sum of all entries.
        /// </summary>
        public float ItemChanceSpawn;
        
        /// <summary>
        /// Leaves name untouched when no asset is assigned.
        /// </summary>
        public void OnValidate()
        {
            if (ItemData != null)
            {
                name = ItemData.name;
            }
        }
    }
    
    [Serializable]
    public class DropDataProperties
    {
        [Header("Drop Object Time Settings:")] 
        [Tooltip("After this time the drop will be destroyed ")]
        [SerializeField]
        private float lifeTime = 50;

        [Tooltip("After this time the drop will be looted")]
        [SerializeField]
        private float openTime = 3f;
        
        [SerializeField]
        private DropItemsInfo[] dropItemSpawnChance;
        
        /// <summary>
        /// Stored in percent, 0–100, and passed through unchanged by DropData.
        /// </summary>
        [Tooltip("Drop double item chance spawn")]
        [Range(0, 100)]
        [SerializeField]
        private float chanceDoubleDropItemSpawn;
        
        public DropItemsInfo[] ItemProbabilities => dropItemSpawnChance;
        
        public float LifeTime => lifeTime;

        public float OpenTime => openTime;

        public float ChanceDoubleDropItemSpawn => chanceDoubleDropItemSpawn;

        /// <summary>
        /// Skips a null array and null entries so validation never throws on half-edited lists.
        /// </summary>
        public void OnValidate(int index)
        {
            if (dropItemSpawnChance is not null)
            {
                for (int i = 0, count = dropItemSpawnChance.Length; i < count; i++)
                {
                    DropItemsInfo item = dropItemSpawnChance[i];

                    if (item is not null)
                    {
                        BaseSpawnableObjectData itemData = item.ItemData;
                        item.OnValidate();
                    }
                }
            }
        }
    }
}
