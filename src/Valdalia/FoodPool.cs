/*
 * Object pool for food prefabs that carry a FoodClient. PreloadAll instantiates PreloadCount
 * hidden copies under the pool. Spawn dequeues one, adding a new copy first if the queue is empty,
 * then activates and places it. Despawn returns an object by hiding it, reparenting it to the pool
 * and queuing it again. The spawned and pooled counters are written here but never read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class FoodPool : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefab;

        [SerializeField]
        private int preloadCount = 0;

        [Header("Debug Parameters")]
        [SerializeField]
        private int spawned;
        [SerializeField]
        private int pooled;


        private Queue<GameObject> pooledObjects = new Queue<GameObject>();

        public GameObject Prefab
        {
            get => prefab;
            set => prefab = value;
        }
        
        public int PreloadCount
        {
            get => preloadCount;
            set => preloadCount = value;
        }


        public void PreloadAll()
        {
            for (var i = 0; i < PreloadCount; i++)
            {
                PreloadOneMore();
            }
        }

        public GameObject Spawn(Vector3 position, Quaternion rotation, Transform parent = null)
        {
            if (pooledObjects.Count == 0)
            {
                // An empty queue never fails: one more instance is created first, so Spawn always
                // returns an object.
                PreloadOneMore();
            }
            
            return SpawnObjectFromPool(position, rotation, parent);
        }

        public void Despawn(GameObject gameObject)
        {
            var client = gameObject.GetComponent<FoodClient>();
            // An object already flagged as pooled is ignored, so despawning it twice neither
            // counts it twice nor queues it twice.
            if (!client.IsPooled)
            {
                DeactivateAndSetPoolAsParent(gameObject);
                
                if (!pooledObjects.Contains(gameObject))
                {
                    pooledObjects.Enqueue(gameObject);
                }
            }
        }
        
        private GameObject SpawnObjectFromPool(Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var objectToSpawn = pooledObjects.Dequeue();

            objectToSpawn.GetComponent<FoodClient>().SetActiveObj(true);
            objectToSpawn.GetComponent<FoodClient>().SetIsPooled(false);
            
            // A null parent places the object at the scene root.
            objectToSpawn.transform.SetParent(parent);
            
            objectToSpawn.transform.position = position;
            objectToSpawn.transform.rotation = rotation;

            pooled--;
            spawned++;
            return objectToSpawn;
        }

        private void PreloadOneMore()
        {
            pooled++;
            var objectToSpawn = Instantiate(Prefab, transform);

            var client = objectToSpawn.GetComponent<FoodClient>();

            // Each preloaded copy starts flagged as pooled and hidden, the same state Despawn
            // leaves an object in.
            client.SetIsPooled(true);
            client.SetActiveObj(false);

            pooledObjects.Enqueue(objectToSpawn);
        }

        private void DeactivateAndSetPoolAsParent(GameObject gameObject)
        {
            pooled++;
            spawned--;

            var client = gameObject.GetComponent<FoodClient>();
            client.SetIsPooled(true);
            client.SetActiveObj(false);
            
            gameObject.transform.SetParent(transform);
        }
    }
}
