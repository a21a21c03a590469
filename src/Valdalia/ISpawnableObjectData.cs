/*
 * Spawn data: group tag, object type, prefab, and a call that adds the required components to a
 * GameObject.
 */
using UnityEngine;

namespace Valdalia
{
    public interface ISpawnableObjectData : IObjectData
    {
        string GroupTag { get; }

        ObjectType ObjectType { get; }
        
        GameObject Prefab { get; }

        void AddRequiredComponents(GameObject gameObj);
    }
}
