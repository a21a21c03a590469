using UnityEngine;

namespace Valdalia
{
    public interface IInventoryItemObject : ISpawnableDataObject
    {
        InventoryItemData InventoryItemData { get; }

        Vector2 Position { get; }

        /// <summary>
        /// Removes the item from the world.
        /// </summary>
        void Pickup();
    }
}
