/*
 * Coordinates a player's server-side inventory. An ItemContainer decides which slot an item goes
 * to and tracks the order items arrived in; per-cell handlers hold each cell's state; and a
 * BufferItemContainer holds extra items waiting for space. Slot indices in the item container
 * match cell indices, and the container is sized to the unlocked cell count, so only unlocked
 * cells receive items. Adding and removing go through the item container, whose events drive the
 * cell handlers, and a removal also pulls the first buffered item into the freed space.
 * SelectedSlotIndex in the shared inventory data points at the oldest item while the buffer holds
 * anything, and is -1 otherwise.
 */
using System;
using Bolt;

namespace Valdalia
{
    public class PlayerInventoryHandlerServer
    {
        private readonly InventoryData cachedInventoryData;

        private ItemContainer itemContainer;
        private BufferItemContainer bufferItemContainer;
        private PlayerInventoryCellHandlerServer[] cellsHandlers;

        public int SelectedCellIndex => cachedInventoryData.SelectedSlotIndex;

        public PlayerInventoryHandlerServer(InventoryData inventoryData, int unlockedCellsCount, NetworkArray_Objects<InventoryCellData> inventoryCells)
        {
            cachedInventoryData = inventoryData;
            // Order matters: cell ids are reset to -1 before the handlers are built, and the
            // handlers are built before the item container, whose add and remove events reach
            // them.
            PrepareInventorySlots(inventoryCells);
            InitializeCellHandlers(inventoryCells, unlockedCellsCount);
            InitializeItemContainer(unlockedCellsCount);
            InitializeBufferContainer(inventoryData.BufferedSlots);
        }

        public void Dispose()
        {
            // Nulls the cell handler array, so every index check fails afterwards; the containers
            // only lose their listeners.
            FinilizeCellHandlers();
            FinilizeItemContainer();
            FinilizeBufferContainer();
        }

        public bool HasItemContainerEmptyCell()
        {
            return itemContainer.HasEmptySlot();
        }
        
        /// <summary>
        /// Returns null for invalid indices and for empty cells.
        /// </summary>
        public InventoryItemData GetInventoryCellItemData(int cellIndex)
        {
            return IsValidCellIndex(cellIndex) ? GetExistingCell(cellIndex).InventoryItemData : null;
        }

        /// <summary>
        /// Returns the chosen slot, which is also the cell index, or -1 when full. The cell is
        /// filled through the OnItemAdded event before this method returns.
        /// </summary>
        public int AddItemToItemContainer(InventoryItemData inventoryItemData)
        {
            return itemContainer.AddItem(inventoryItemData);
        }

        public void RemoveItemFromInventoryCell(int cellIndex)
        {
            // Indices that are valid for a cell but lie past the unlocked count are refused inside
            // ItemContainer, which logs an error.
            if (IsValidCellIndex(cellIndex))
            {
                itemContainer.RemoveItem(cellIndex);
            }
        }

        public bool CanUseItemInInventoryCell(int cellIndex)
        {
            return IsValidCellIndex(cellIndex) && GetExistingCell(cellIndex).CanUseItem();
        }

        public int GetFirstNonEmptyCellIndex()
        {
            return itemContainer.GetFirstNonEmptyCellIndex();
        }
        
        public void UseItemInInventoryCell(int cellIndex, ValdaliaPlayer player, Action onSuccessCallback, Action onCompleteEffectCallback)
        {
            if (IsValidCellIndex(cellIndex))
            {
                GetExistingCell(cellIndex).UseItem(player, onSuccessCallback, onCompleteEffectCallback);
            }
        }

        public BaseEffectData GetEffectDataFromCell(int cellIndex)
        {
            return IsValidCellIndex(cellIndex) ? GetExistingCell(cellIndex).GetEffectDataContainsInCell() : null;
        }

        public void BlockCellWithIndex(int cellIndex)
        {
            if (IsValidCellIndex(cellIndex))
            {
                GetExistingCell(cellIndex).BlockCell();
            }
        }

        public void BlockAllCellsWithEffectData(BaseEffectData baseEffectData)
        {
            // Matches by effect Type, so every cell holding an effect of the same type is
            // affected. BlockCell acts only on ready cells and UnblockCell only on blocked ones.
            if (IsCellsExist())
            {
                SetBlockForAllCells(true, baseEffectData);
            }
        }

        public void UnblockAllCellsWithEffect(BaseEffectData baseEffectData)
        {
            if (IsCellsExist())
            {
                SetBlockForAllCells(false, baseEffectData);
            }
        }

        /// <summary>
        /// When the buffer is full, the item is dropped without an event, so SelectedSlotIndex is
        /// not updated.
        /// </summary>
        public void AddItemInBufferContainer(IInventoryItemObject inventoryItemObject)
        {
            bufferItemContainer.AddItem(inventoryItemObject);
        }

        public void RemoveItemFromBufferContainer(IInventoryItemObject inventoryItemObject)
        {
            bufferItemContainer.RemoveItem(inventoryItemObject);
        }

        public IInventoryItemObject GetItemFromBufferContainer(int bufferCellIndex)
        {
            return bufferItemContainer.GetBufferedItem(bufferCellIndex);
        }

        public bool IsItemInCellTicking(int cellIndex)
        {
            return IsValidCellIndex(cellIndex) && GetExistingCell(cellIndex).IsItemTicking();
        }

        public void StopTickingItemAndRemove(ValdaliaPlayer player, int cellIndex)
        {
            if (IsValidCellIndex(cellIndex))
            {
                var cell = GetExistingCell(cellIndex);
                // Only stops the effect on a ticking cell; this method does not clear the cell
                // itself.
                if (cell.IsItemTicking())
                {
                    cell.TryStopItem(player);
                }
            }
        }

        #region Private methods


        private void InitializeItemContainer(int inventoryCellsCount)
        {
            itemContainer = new ItemContainer(inventoryCellsCount);
            itemContainer.OnItemAdded += ItemContainer_OnItemAdded;
            itemContainer.OnItemRemoved += ItemContainer_OnItemRemoved;
        }
        
        private void FinilizeItemContainer()
        {
            itemContainer.OnItemAdded -= ItemContainer_OnItemAdded;
            itemContainer.OnItemRemoved -= ItemContainer_OnItemRemoved;
        }

        private void InitializeCellHandlers(NetworkArray_Objects<InventoryCellData> inventoryCells, int unlockedCellsCount)
        {
            var totalCellsCount = inventoryCells.Length;
            cellsHandlers = new PlayerInventoryCellHandlerServer[totalCellsCount];

            for (var i = 0; i < totalCellsCount; i++)
            {
                // The first unlockedCellsCount cells start Empty, and the rest start Locked.
                var isCellLocked = i >= unlockedCellsCount;
                var cellHandler = new PlayerInventoryCellHandlerServer(inventoryCells[i], i, isCellLocked);
                cellHandler.OnNeedRemoveItem += PlayerInventoryCellHandler_OnNeedRemoveItem;
                cellsHandlers[i] = cellHandler;
            }
        }

        private void FinilizeCellHandlers()
        {
            for (var i = 0; i < cellsHandlers.Length; i++)
            {
                cellsHandlers[i].OnNeedRemoveItem -= PlayerInventoryCellHandler_OnNeedRemoveItem;
            }

            cellsHandlers = null;
        }

        private void InitializeBufferContainer(NetworkArray_Integer bufferedItemSlots)
        {
            bufferItemContainer = new BufferItemContainer(bufferedItemSlots);
            bufferItemContainer.OnBufferItemAdded += BufferItemContainer_OnBufferItemAdded;
            bufferItemContainer.OnBufferItemRemoved += BufferItemContainer_OnBufferItemRemoved;
        }

        private void FinilizeBufferContainer()
        {
            bufferItemContainer.OnBufferItemAdded -= BufferItemContainer_OnBufferItemAdded;
            bufferItemContainer.OnBufferItemRemoved -= BufferItemContainer_OnBufferItemRemoved;
        }

        private void UpdateSelectedSlotIndex()
        {
            // Example: with three stored items, the first-added one in cell 2, and one buffered
            // item, this gives 2. An empty buffer gives -1.
            cachedInventoryData.SelectedSlotIndex = bufferItemContainer.HasSlots
                ? itemContainer.GetIndexOfOldestItem() 
                : -1;
        }

        private void SetSelectedSlotIndex(int index)
        {
            cachedInventoryData.SelectedSlotIndex = index;
        }

        private void PrepareInventorySlots(NetworkArray_Objects<InventoryCellData> inventoryCells)
        {
            var inventoryCellsCount = inventoryCells.Length;
            for (int i = 0; i < inventoryCellsCount; i++)
            {
                inventoryCells[i].ItemId = -1;
            }
        }
        
        private void AddItemToInventoryCell(int cellIndex, InventoryItemData inventoryItemData)
        {
            if (IsValidCellIndex(cellIndex))
            {
                cellsHandlers[cellIndex].AddItem(inventoryItemData);
            }
        }

        private bool IsValidCellIndex(int cellIndex)
        {
            // Checks against the cell array only, not against the item container's smaller size.
            return IsCellsExist() && cellIndex >= 0 && cellsHandlers.Length > cellIndex;
        }

        private PlayerInventoryCellHandlerServer GetExistingCell(int cellIndex)
        {
            return cellsHandlers[cellIndex];
        }

        private bool IsCellsExist()
        {
            return cellsHandlers != null;
        }
        
        private void SetBlockForAllCells(bool isBlocked, BaseEffectData baseEffectData)
        {
            var totalCells = cellsHandlers.Length;
            for (var i = 0; i < totalCells; i++)
            {
                var cell = cellsHandlers[i];
                if (cell.InventoryItemData != null && cell.InventoryItemData.AbilityData is BaseEffectData effectData
                                                   && effectData.Type == baseEffectData.Type)
                {
                    if (isBlocked)
                    {
                        cell.BlockCell();
                    }
                    else
                    {
                        cell.UnblockCell();
                    }
                }
            }
        }

        private void ItemContainer_OnItemAdded(int cellIndex, InventoryItemData inventoryItemData)
        {
            AddItemToInventoryCell(cellIndex, inventoryItemData);
        }

        private void ItemContainer_OnItemRemoved(int cellIndex)
        {
            // The container has already cleared and renumbered the slot, so the cell is emptied to
            // match.
            var cell = GetExistingCell(cellIndex);
            cell.RemoveItem();
            if (bufferItemContainer.HasSlots)
            {
                // Removing from the buffer raises OnBufferItemRemoved, which updates the selection
                // before the refill; the final update below sees the refilled container.
                var randomItem = bufferItemContainer.RemoveRandomItem();
                randomItem.Pickup();
                // Adding raises OnItemAdded, which puts the buffered item's data into the lowest
                // empty cell.
                itemContainer.AddItem(randomItem.InventoryItemData);
            }
            UpdateSelectedSlotIndex();
        }

        private void BufferItemContainer_OnBufferItemAdded()
        {
            // Set without checking HasSlots, because an item has just been added to the buffer.
            SetSelectedSlotIndex(itemContainer.GetIndexOfOldestItem());
        }

        private void BufferItemContainer_OnBufferItemRemoved()
        {
            UpdateSelectedSlotIndex();
        }
        
        /// <summary>
        /// A cell that has used up its last use goes through the same removal path as an explicit
        /// removal, including the refill from the buffer.
        /// </summary>
        private void PlayerInventoryCellHandler_OnNeedRemoveItem(int cellIndex)
        {
            itemContainer.RemoveItem(cellIndex);
        }

        #endregion
    }
}
