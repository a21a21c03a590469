/*
 * Keeps a stack of inactive prefab instances under this object. Awake preloads a set number. Spawn
 * pops an instance, growing the pool when it is empty, then activates and detaches it. Despawn
 * deactivates and reparents an object for reuse, or destroys it once the pool already holds
 * capacity objects. Clean destroys only what is currently pooled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class ObjectPool : MonoBehaviour, IObjectPool, IPool
    {
        [Header("Prefab of gameObject for this pool")] [SerializeField]
        private GameObject prefab;

        [Header("Number of preloaded prefabs on gamestart")] [SerializeField]
        private int preLoadedPrefabNumber;

        [Header("Max capacity of gameObject pool")] [SerializeField]
        private int capacity;

        private readonly Stack<GameObject> gameObjectPool = new Stack<GameObject>();

        public bool IsPreLoaded { get; private set; }

        private Transform cachedTransform;

        private Transform CachedTransform
        {
            get
            {
                if (cachedTransform == null)
                {
                    cachedTransform = transform;
                }

                return cachedTransform;
            }
        }

        private void Awake()
        {
            PreLoad();
        }

        /// <summary>
        /// Instances handed out by Spawn and not yet returned are not touched.
        /// </summary>
        public void Clean()
        {
            while (gameObjectPool.Count > 0)
            {
                 Destroy(gameObjectPool.Pop());
            }

            IsPreLoaded = false;
        }

        public void PreLoad()
        {
            AddObjectsToPool(preLoadedPrefabNumber);
            IsPreLoaded = true;
        }

        public GameObject Spawn()
        {
            if (gameObjectPool.Count == 0)
            {
                // Refills with half the preload count, at least one: a preload of 10 adds 5, and a
                // preload of 0 or 1 adds 1.
                AddObjectsToPool(Mathf.Max(1, (int)((float)preLoadedPrefabNumber * 0.5f)));
            }

            return PopPoolObject();
        }

        public void Despawn(GameObject gameObject)
        {
            // Capacity bounds only the idle stack; spawned objects are not counted, and a capacity
            // of 0 destroys every returned object.
            if (gameObjectPool.Count >= capacity)
            {
                Destroy(gameObject);
                return;
            }

            gameObject.SetActive(false);
            gameObject.transform.parent = CachedTransform;
            gameObjectPool.Push(gameObject);
        }

        private void AddObjectsToPool(int objectsCount)
        {
            for (int i = 0; i < objectsCount; i++)
            {
                gameObjectPool.Push(InstantiatePoolObject(prefab));
            }
        }

        private GameObject PopPoolObject()
        {
            var obj = gameObjectPool.Pop();

            obj.gameObject.SetActive(true);
            ResetPoolObject(obj);

            return obj;
        }

        private void ResetPoolObject(GameObject obj)
        {
            var objTransform = obj.transform;
            // Detached to the scene root, so the zero position, unit scale and identity rotation
            // apply in world space until the caller sets its own.
            objTransform.parent = null;
            objTransform.localPosition = Vector3.zero;
            objTransform.localScale = Vector3.one;
            objTransform.localRotation = Quaternion.identity;
        }

        private GameObject InstantiatePoolObject(GameObject gameObject)
        {
            var newObject = Instantiate(gameObject);
            newObject.transform.SetParent(CachedTransform);
            newObject.gameObject.SetActive(false);

            return newObject;
        }
    }
}
