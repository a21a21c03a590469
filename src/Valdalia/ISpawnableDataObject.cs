/*
 * Exposes an object's spawn data together with its ObjectType.
 */
using UnityEngine;

namespace Valdalia
{
    public interface ISpawnableDataObject
    {
        ISpawnableObjectData SpawnableObjectData { get; }
        
        ObjectType Type { get; }
    }
}
