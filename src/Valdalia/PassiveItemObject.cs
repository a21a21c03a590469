/*
 * A spawnable passive item whose ability comes from its spawnable data, read as BaseItemData.
 */
using UnityEngine;

namespace Valdalia
{
    public class PassiveItemObject : BaseSpawnableObject, IPassiveItemObject
    {
        public AbilityData AbilityData => (spawnableObjectData as BaseItemData).IfNotNull()?.AbilityData;
    }
}
