/*
 * Creates one FoodPool for each entry of levelObjectData.FoodObjects, preloads each with 200
 * copies of that entry's prefab, and publishes the pools in a static dictionary keyed by the
 * entry's index.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class FoodPoolsAggregator : MonoBehaviour
    {
        private LevelObjectData levelObjectData;


        public static Dictionary<int, FoodPool> FoodPools { get; set; }


        [Inject]
        public void Construct(LevelObjectData levelObjectData)
        {
            this.levelObjectData = levelObjectData;

            // Each injection replaces the static dictionary, dropping any pools registered by an
            // earlier instance.
            FoodPools = new Dictionary<int, FoodPool>();
        }

        private void Start()
        {
            InitializePools();
        }

        private void InitializePools()
        {
            for (int i = 0; i < levelObjectData.FoodObjects.Length; i++)
            {
                var poolGameObject = new GameObject(" pool " + i);
                poolGameObject.transform.SetParent(transform);
                
                var foodPool = poolGameObject.AddComponent<FoodPool>();

                var prefab = levelObjectData.FoodObjects[i].Data.Prefab;

                foodPool.PreloadCount = 200;
                foodPool.Prefab = prefab;
                foodPool.PreloadAll();
                
                // Keys match the FoodObjects indices, so callers look pools up by the same index.
                FoodPools.Add(i, foodPool);
            }
        }
    }
}
