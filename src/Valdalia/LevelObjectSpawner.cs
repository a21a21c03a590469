/*
 * Gives static access to a single scene instance that creates level objects through an injected
 * factory. Awake registers the first instance, and any extra one logs an error and removes its own
 * component. The static methods go through that instance, so Awake and Construct must both have
 * run first.
 */
using Zenject;
using UnityEngine;

namespace Valdalia
{
    public class LevelObjectSpawner : MonoBehaviour
    {
        private const string Tag = "LevelObjectSpawner";

        private IObjectFactory factory;
        private LevelObjectData levelObjectData;

        private static LevelObjectSpawner instance;

        [Inject]
        public void Construct(IObjectFactory objectFactory, LevelObjectData levelObjectData)
        {
            this.factory = objectFactory;
            this.levelObjectData = levelObjectData;
        }

        private void Awake()
        {
            if (instance != null)
            {
                GameLogger.Error("LevelObjectSpawner More than one LevelObjectSpawner found in the scene");
                // Destroy(this) removes only this component; the game object stays.
                Destroy(this);
                return;
            }
                
            instance = this;
        }

        public static GameObject SpawnObject(int objectId, Vector2 position)
        {
            // Looks up the data for the id in the level object data, then uses the data overload.
            return SpawnObject(instance.levelObjectData.GetSpawnableObjectData(objectId), position);
        }

        public static GameObject SpawnObject(ISpawnableObjectData data, Vector2 position)
        {
            GameObject obj = instance.factory.Create(data);     
            // Set after creation, so the factory places the object at its default position first.
            obj.transform.position = position;     
            return obj;
        }

        public static void DestroyObject(GameObject gameObj)
        {
            // Only objects whose BoltEntity is attached are destroyed, through the network; others
            // are left in place.
            if (gameObj.GetComponent<BoltEntity>().isAttached)
            {
                BoltNetwork.Destroy(gameObj);
            }
        }
    }
}
