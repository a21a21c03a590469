/*
 * Builds GameObjects either from spawnable data or from a prefab placed under a parent.
 */
using UnityEngine;

namespace Valdalia
{
    public interface IObjectFactory
    {
        GameObject Create(ISpawnableObjectData data);

        GameObject Create(GameObject prefab, Transform parentTransform);
    }
}
