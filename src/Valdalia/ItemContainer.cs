/*
 * Tracks which item id sits in each inventory slot and the order in which items arrived, numbering
 * them 1 to n by age. Adding picks the lowest empty slot (or a given one), assigns the next number
 * and raises OnItemAdded. Removing clears the slot, closes the gap in the numbering and raises
 * OnItemRemoved. Listeners use the slot index from these events as the matching inventory cell
 * index, and GetIndexOfOldestItem relies on number 1 marking the oldest item.
 */
using System;

namespace Valdalia
{
    public class ItemContainer
    {
        private const string Tag = "ItemContainer";

        public event Action<int, InventoryItemData> OnItemAdded;
        public event Action<int> OnItemRemoved;

        /// <summary>
        /// Exposes the live array, so callers can read or change slots without any event firing.
        /// </summary>
        public ItemInfo[] ItemSlots => itemSlots;

        private readonly ItemInfo[] itemSlots;
        
        public ItemContainer(int itemsCount)
        {
            itemSlots = new ItemInfo[itemsCount];
        }

        public bool HasEmptySlot()
        {
            return GetEmptySlotIndex() != -1;
        }

        /// <summary>
        /// Returns the chosen slot index, or -1 when every slot is full; in that case nothing is
        /// added and no event fires.
        /// </summary>
        public int AddItem(InventoryItemData inventoryItemData)
        {
            var emptySlotIndex = GetEmptySlotIndex();

            if (emptySlotIndex != -1)
            {
                AddItemToContainer(emptySlotIndex, inventoryItemData);
            }

            return emptySlotIndex;
        }

        /// <summary>
        /// Writes the given slot directly, replacing anything it held. An index at or past the end
        /// logs an error and returns false.
        /// </summary>
        public bool AddItem(int slotIndex, InventoryItemData inventoryItemData)
        {
            if (slotIndex >= itemSlots.Length)
            {
                GameLogger.Error($"{Tag} GetItemId Attempt to get out of range exception, with slot number: {slotIndex}");
                return false;
            }

            AddItemToContainer(slotIndex, inventoryItemData);
            return true;
        }

        public void RemoveItem(int index)
        {
            // GetItemId returns null for an out-of-range or empty slot, so in those cases nothing
            // is removed and no event is raised.
            if (GetItemId(index) != null)
            {
                var removedNumber = itemSlots[index].itemNumber;
                RemoveItemFromContainer(index);
                // Shifts every number above the removed item's down by one, so the next-oldest item
                // becomes 1. Example: numbers 1,2,3 with 1 removed become 1,2. Items numbered below
                // the removed item are never lowered.
                DecrementItemsNumberInContainer(removedNumber);
                OnItemRemoved?.Invoke(index);
            }
        }

        /// <summary>
        /// Returns a nullable so that out-of-range and empty slots can both answer null; the first
        /// case logs an error, the second a warning.
        /// </summary>
        public int? GetItemId(int slotIndex)
        {
            if (slotIndex >= itemSlots.Length || slotIndex < 0)
            {
                GameLogger.Error($"{Tag} GetItemId Attempt to get out of range exception, with slot number: {slotIndex}");
                return null;
            }

            var inventoryItemInfo = itemSlots[slotIndex];

            if (inventoryItemInfo != null)
            {
                return inventoryItemInfo.itemId;
            }

            GameLogger.Warning($"{Tag} GetItemId Attempt to get empty slot with slot number: {slotIndex}");
            return null;
        }

        /// <summary>
        /// Returns -1 when no item is numbered 1, for example when the container is empty.
        /// </summary>
        public int GetIndexOfOldestItem()
        {
            var index = -1;
            var length = itemSlots.Length;

            for (var i = 0; i < length; i++)
            {
                if (itemSlots[i] != null && itemSlots[i].itemNumber == 1)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        public int GetFirstNonEmptyCellIndex()
        {
            for (int i = 0; i < itemSlots.Length; i++)
            {
                if (itemSlots[i] != null)
                {
                    return i;
                }
            }

            return -1;
        }

        private int GetEmptySlotIndex()
        {
            for (var i = 0; i < itemSlots.Length; i++)
            {
                if (itemSlots[i] == null)
                {
                    return i;
                }
            }

            return -1;
        }

        private int GetFilledSlotsNumber()
        {
            var count = 0;
            var length = itemSlots.Length;

            for (var i = 0; i < length; i++)
            {
                if (itemSlots[i] != null)
                {
                    count++;
                }
            }

            return count;
        }

        #region ItemInfo methods

        private void DecrementItemsNumberInContainer(int removedNumber)
        {
            var length = itemSlots.Length;
            for (var i = 0; i < length; i++)
            {
                var itemInfo = itemSlots[i];
                // Only numbers above the removed item's are lowered, so the numbering stays
                // gap-free.
                if (itemInfo != null && itemInfo.itemNumber > removedNumber)
                {
                    itemInfo.itemNumber--;
                }
            }
        }

        private void AddItemToContainer(int slotIndex, InventoryItemData inventoryItemData)
        {
            // The count is taken before the new item is stored, so with two slots filled the new
            // item gets number 3.
            var itemNumber = 1 + GetFilledSlotsNumber();
            itemSlots[slotIndex] = new ItemInfo(inventoryItemData.Id, itemNumber);
            OnItemAdded?.Invoke(slotIndex, inventoryItemData);
        }

        private void RemoveItemFromContainer(int index)
        {
            itemSlots[index] = null;
        }

        /// <summary>
        /// DecrementItemsNumberInContainer changes itemNumber in place, so the instance held in the
        /// slot is the one that gets renumbered.
        /// </summary>
        public class ItemInfo
        {
            public int itemId;
            public int itemNumber;

            public ItemInfo(int itemId, int itemNumber)
            {
                this.itemId = itemId;
                this.itemNumber = itemNumber;
            }
        }
        #endregion
    }
}
