/*
 * Base component for spawned level objects: SetData stores the data object and copies its
 * ObjectType into Type, and Remove passes the GameObject to LevelObjectSpawner.DestroyObject and
 * resets Type to None. Subclasses such as drops and food read their typed data from
 * spawnableObjectData.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public class BaseSpawnableObject : MonoBehaviour, ISpawnableObject, ICollisionObject, ISpawnableDataObject
    {
        private const string Tag = nameof(BaseSpawnableObject);
        protected ISpawnableObjectData spawnableObjectData;

        public ISpawnableObjectData SpawnableObjectData => spawnableObjectData;
        public ObjectType Type { get; private set; }


        public virtual void SetData(ISpawnableObjectData spawnableObjectData)
        {
            this.spawnableObjectData = spawnableObjectData;
            Type = spawnableObjectData.ObjectType;
        }


        public virtual void Remove()
        {
            if (gameObject != null)
            {
                LevelObjectSpawner.DestroyObject(gameObject);
                Type = ObjectType.None;
            }
        }
    }
}
