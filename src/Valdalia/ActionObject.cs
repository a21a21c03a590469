/*
 * Gives the spawned object's data back typed as ActionData.
 */
using UnityEngine;

namespace Valdalia
{
    public class ActionObject : BaseSpawnableObject, IActionObject
    {
        public ActionData ActionData => spawnableObjectData as ActionData;
    }
}
