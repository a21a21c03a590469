/*
 * Spawnable data for loot drops that picks one item at random, weighted by each entry's spawn
 * chance. The weight total is cached in a field: SetData recomputes it, and GetRandomDropObject
 * computes it first when it is zero. Spawning attaches a DropObject and a priority provider and
 * hands them this asset. Lifetime, open time and double-drop chance are passed through from the
 * nested properties.
 */
using Valdalia.NPC.Core;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "DropDataSettings", menuName = "Settings/Drop/DropDataSettings")]
    public class DropData : BaseSpawnableObjectData
    {
        private const string ObjectTag = "DropDataSettings";

        [SerializeField]
        [Header("DropData")]
        private DropDataProperties dropDataInfo;
        
        [Header("Spawn distance between double drop pick")]
        [SerializeField]
        private Vector2 doublePossitionOffsetBetweenPick;

        /// <summary>
        /// Sum of every entry's ItemChanceSpawn. It is not serialized, so zero also means not yet
        /// computed.
        /// </summary>
        private float totalWeight;

        public override ObjectType ObjectType => ObjectType.Drop;

        public override string GroupTag => ObjectTag;
        
        public DropItemsInfo[] ItemProbabilities => dropDataInfo.ItemProbabilities;
        
        public float LifeTime => dropDataInfo.LifeTime;

        public float OpenTime => dropDataInfo.OpenTime;

        public float ChanceDoubleDropItemSpawn => dropDataInfo.ChanceDoubleDropItemSpawn;
        
        public Vector2 DoublePositionOffsetBetweenPick => doublePossitionOffsetBetweenPick;

        /// <summary>
        /// Weighted pick: with weights [2, 3] the total is 5, and a roll of 3.4 passes the first
        /// entry (sum 2) and stops at the second (sum 5). Returns null when the list is empty.
        /// </summary>
        public BaseSpawnableObjectData GetRandomDropObject()
        {
            BaseSpawnableObjectData randomObject = null;

            // If every weight is zero, the total is recomputed on every call and each roll is 0,
            // so the first entry is chosen.
            if (totalWeight == 0f)
            {
                CalculateTotalWeight();
            }

            var randomValue = Random.Range(0f, totalWeight);
            var sum = 0f;

            foreach (var item in ItemProbabilities)
            {
                sum += item.ItemChanceSpawn;
                // Uses >= so that a roll equal to a running sum selects that entry.
                if (sum >= randomValue)
                {
                    randomObject = item.ItemData;
                    break;
                }
            }

            return randomObject;
        }

        public override void AddRequiredComponents(GameObject gameObj)
        {
            DropObject dropObject = gameObj.AddComponent<DropObject>();
            gameObj.AddComponent<DropPriorityProvider>();
            
            dropObject.SetData(this);
        }
        
        /// <summary>
        /// Replacing the properties refreshes the cached total right away, so later picks use the
        /// new weights.
        /// </summary>
        public void SetData(DropDataProperties dropDataInfo)
        {
            this.dropDataInfo = dropDataInfo;
            CalculateTotalWeight();
        }
        
        private void CalculateTotalWeight()
        {
            totalWeight = 0;

            for (int i = 0; i < dropDataInfo.ItemProbabilities.Length; i++)
            {
                totalWeight += dropDataInfo.ItemProbabilities[i].ItemChanceSpawn;
            }
        }
    }
}
