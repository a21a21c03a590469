/*
 * Holds overflow inventory objects in a fixed array and mirrors each slot's item id into a
 * networked integer array, where -1 marks an empty slot. Slots are found by linear search. Adding
 * fills the first null slot, and removing matches the item by reference. Both raise an event after
 * the two arrays are updated. The object array and the network array share indices and length,
 * which are fixed in the constructor.
 */
using System;
using Bolt;

namespace Valdalia
{
    public class BufferItemContainer
    {
        public event Action OnBufferItemAdded;
        public event Action OnBufferItemRemoved;

        /// <summary>
        /// True when at least one slot holds an item, not when a free slot exists.
        /// </summary>
        public bool HasSlots => HasAnySlot();

        private readonly NetworkArray_Integer bufferedItemSlots;
        private readonly IInventoryItemObject[] bufferContainer;

        public BufferItemContainer(NetworkArray_Integer bufferedItemSlots)
        {
            this.bufferedItemSlots = bufferedItemSlots;
            // Both arrays use the same index for a slot, and the object array starts out all null.
            bufferContainer = new IInventoryItemObject[bufferedItemSlots.Length];
        }

        public IInventoryItemObject GetBufferedItem(int index)
        {
            return bufferContainer[index];
        }

        public void AddItem(IInventoryItemObject inventoryItem)
        {
            var index = GetFreeIndex();

            // When the buffer is full, the item is dropped silently and no event is raised.
            if (index == -1)
            {
                return;
            }

            bufferContainer[index] = inventoryItem;
            bufferedItemSlots[index] = inventoryItem.InventoryItemData.Id;
            OnBufferItemAdded?.Invoke();
        }

        public void RemoveItem(IInventoryItemObject inventoryItem)
        {
            var index = GetIndexOfItem(inventoryItem);

            if (index == -1)
            {
                return;
            }

            bufferContainer[index] = null;
            bufferedItemSlots[index] = -1;
            OnBufferItemRemoved?.Invoke();
        }

        /// <summary>
        /// Removes and returns the item in the lowest-indexed filled slot. The inventory handler
        /// calls this only after HasSlots is true, so an item is there.
        /// </summary>
        public IInventoryItemObject RemoveRandomItem()
        {
            var item = GetFirstItem(bufferContainer);
            RemoveItem(item);
            return item;
        }

        /// <summary>
        /// Clears both arrays to empty without raising OnBufferItemRemoved.
        /// </summary>
        public void Reload()
        {
            var length = bufferedItemSlots.Length;
            for (var i = 0; i < length; i++)
            {
                bufferedItemSlots[i] = -1;
                bufferContainer[i] = null;
            }
        }

        private int GetFreeIndex()
        {
            // A free slot is one that holds null, so the same search serves both lookups.
            return GetIndexOfItem(null);
        }

        private int GetIndexOfItem(IInventoryItemObject inventoryItemObject)
        {
            var arrayLength = bufferContainer.Length;
            for (var i = 0; i < arrayLength; i++)
            {
                // Compares references through the interface type, so a different object with equal
                // data does not match.
                if (bufferContainer[i] == inventoryItemObject)
                {
                    return i;
                }
            }

            return -1;
        }

        private bool HasAnySlot()
        {
            var arrayLength = bufferContainer.Length;
            for (var i = 0; i < arrayLength; i++)
            {
                if (bufferContainer[i] != null)
                {
                    return true;
                }
            }

            return false;
        }

        private IInventoryItemObject GetFirstItem(IInventoryItemObject[] array)
        {
            if (array == null)
            {
                return null;
            }

            foreach (var element in array)
            {
                if (element != null)
                {
                    return element;
                }
            }

            return null;
        }
    }
}
