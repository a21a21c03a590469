/*
 * A spawnable world item that exposes its data as InventoryItemData, which is null for any other
 * data type, along with its local position; picking it up removes it.
 */
using UnityEngine;

namespace Valdalia
{
    public class InventoryItemObject : BaseSpawnableObject, IInventoryItemObject
    {
        public InventoryItemData InventoryItemData => spawnableObjectData as InventoryItemData;
        public Vector2 Position => transform.localPosition;

        public void Pickup()
        {
            Remove();
        }
    }
}
