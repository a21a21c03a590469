using UnityEngine;

public interface IEffectsPool : IPool
{
    /// <summary>
    /// Returns null for a local id that has no effect prefab.
    /// </summary>
    GameObject Spawn(int objectLocalId, Transform parentTransform);

    void Despawn(EffectPoolObject poolObject, int poolObjectId);
}
