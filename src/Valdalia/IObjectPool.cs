/*
 * Pool contract: Spawn hands out a GameObject and Despawn takes one back.
 */
using UnityEngine;

namespace Valdalia
{
    public interface IObjectPool
    {
        GameObject Spawn();

        void Despawn(GameObject gameObject);
    }
}
