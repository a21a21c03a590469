/*
 * Mirrors a player's networked inventory on the client and turns Bolt property callbacks into
 * index-based events. The constructor reads the initial selection, registers callbacks for cell
 * fields, the selected slot and the buffered slots, and sizes per-slot cooldown arrays. UseItem
 * and UseBufferItem send use requests to the server, each throttled per slot by the UI click delay
 * and skipped for empty slots. Item data comes from LevelObjectData by id, and -1 marks an empty
 * cell, an empty slot or no selection.
 */
using System;
using Bolt;
using UnityEngine;

namespace Valdalia
{
    public class PlayerInventoryClient
    {
        public event Action<int> OnSelectCell;
        public event Action<int> OnUnselectCell;
        public event Action<int, PlayerInventoryCellState> OnCellStateUpdated;
        public event Action<int, int> OnCellTotalNumberOfUseUpdated;
        public event Action<int, int> OnCellRemainNumberOfUseUpdated;

        public event Action<InventoryDataClient> OnItemAdded;
        public event Action<int> OnItemRemoved;
        public event Action<ItemChangerViewItemAddedEventArgs> OnBufferCellAdded;
        public event Action<int> OnBufferCellRemoved;
        
        private readonly LevelObjectData levelObjectData;
        private readonly UISettings uiSettings;
        private readonly InventoryData inventoryData;
        /// <summary>
        /// Last seen selection, kept so UpdateSelectedIndex can unselect the old slot before
        /// selecting the new one. -1 means nothing is selected.
        /// </summary>
        private int cachedSelectedSlotIndex;
        
        private NetworkArray_Objects<InventoryCellData> inventoryCells;
        /// <summary>
        /// Last seen item id per buffered slot, seeded with -1 so the first update reports every
        /// filled slot as added.
        /// </summary>
        private int[] cachedBufferedSlots;

        /// <summary>
        /// Per-slot times up to which use clicks are ignored. Both arrays start at 0, so the first
        /// click on a slot is accepted.
        /// </summary>
        private float[] itemSlotsUseTimes;
        private float[] bufferItemSlotsUseTimes;
        
        public int TotalNumberOfCells => inventoryCells.Length;

        public PlayerInventoryClient(IPlayerState playerState, LevelObjectData levelObjectData, UISettings uiSettings)
        {
            this.levelObjectData = levelObjectData;
            this.uiSettings = uiSettings;
            
            inventoryData = playerState.InventoryData;
            inventoryCells = playerState.InventoryCells;
            cachedSelectedSlotIndex = inventoryData.SelectedSlotIndex;
            
            AddInventoryCellsCallback(playerState);

            itemSlotsUseTimes = new float[inventoryCells.Length];
            
            var bufferedSlotsCount = inventoryData.BufferedSlots.Length;
            cachedBufferedSlots = new int[bufferedSlotsCount];
            bufferItemSlotsUseTimes = new float[bufferedSlotsCount];
            
            for (int i = 0, bufferedCount = bufferedSlotsCount; i < bufferedCount; i++)
            {
                cachedBufferedSlots[i] = -1;
                bufferItemSlotsUseTimes[i] = 0f;
            }
            
            playerState.AddCallback("InventoryData.SelectedSlotIndex", UpdateSelectedIndex);
            playerState.AddCallback("InventoryData.BufferedSlots[]", UpdateBufferedSlots);
        }

        public InventoryCellData[] GetExistingInventoryCellsDataClient()
        {
            return GetExistingInventoryData();
        }

        /// <summary>
        /// Returns null for an out-of-range index, an empty cell (-1), or an id whose data is not
        /// InventoryItemData.
        /// </summary>
        public InventoryDataClient GetInventoryDataClientForCell(int cellIndex)
        {
            if (IsValidCellIndex(cellIndex))
            {
                var itemId = GetExistedInventoryCell(cellIndex).ItemId;
                if (itemId != -1)
                {
                    return GetInventoryDataFromItemId(cellIndex, itemId);
                }
            }
            
            return null;
        }

        /// <summary>
        /// A move from 2 to -1 fires only OnUnselectCell(2), and a move from -1 to 3 fires only
        /// OnSelectCell(3). An unchanged index raises nothing.
        /// </summary>
        public void UpdateSelectedIndex()
        {
            var newSlotIndex = inventoryData.SelectedSlotIndex;

            if (cachedSelectedSlotIndex != newSlotIndex)
            {
                if (cachedSelectedSlotIndex != -1)
                {
                    OnUnselectCell?.Invoke(cachedSelectedSlotIndex);
                }
                
                cachedSelectedSlotIndex = newSlotIndex;
                
                if (newSlotIndex != -1)
                {
                    OnSelectCell?.Invoke(newSlotIndex);
                }
            }
        }

        /// <summary>
        /// Reports only buffered slots whose id changed. The cache is updated after the report, so
        /// CheckBufferSlotContent can still see the previous id.
        /// </summary>
        public void UpdateBufferedSlots()
        {
            for (int i = 0, count = cachedBufferedSlots.Length; i < count; i++)
            {
                var newSlotId = inventoryData.BufferedSlots[i];
                if (cachedBufferedSlots[i] != newSlotId)
                {
                    CheckBufferSlotContent(i, newSlotId);
                    cachedBufferedSlots[i] = newSlotId;
                }
            }
        }

        /// <summary>
        /// The cooldown is stamped before the empty-cell check, so clicking an empty cell also
        /// starts it. With delay 0.3, a click at 5.0 blocks the slot until Time.time passes 5.3.
        /// </summary>
        public void UseItem(int itemCellIndex)
        {
            if (!IsValidCellIndex(itemCellIndex))
            {
                return;
            }

            var currentTime = Time.time;
            if (itemSlotsUseTimes[itemCellIndex] >= currentTime)
            {
                return;
            }

            itemSlotsUseTimes[itemCellIndex] = currentTime + uiSettings.ButtonClickDelay;
            
            if (GetExistedInventoryCell(itemCellIndex).ItemId == -1)
            {
                return;
            }
            
            // Sent with the event's default reliability, while the buffer request below asks for
            // reliable ordered delivery.
            var useItemEvent = OnClientUsedItem.Create();
            useItemEvent.ItemIndex = itemCellIndex;
            useItemEvent.Send();
        }

        /// <summary>
        /// Uses the same throttling as UseItem, keyed by buffer slot. Emptiness is read from the
        /// cached buffered ids, not from the live state.
        /// </summary>
        public void UseBufferItem(int bufferCellIndex)
        {
            var currentTime = Time.time;
            if (bufferItemSlotsUseTimes[bufferCellIndex] >= currentTime)
            {
                return;
            }
            
            bufferItemSlotsUseTimes[bufferCellIndex] = currentTime + uiSettings.ButtonClickDelay;
            
            if (cachedBufferedSlots[bufferCellIndex] == -1)
            {
                return;
            }
            
            var useBufferItem = OnClientUsedBufferItem.Create(Bolt.ReliabilityModes.ReliableOrdered);
            useBufferItem.BufferItemIndex = bufferCellIndex;
            useBufferItem.Send();
        }

        private void AddInventoryCellsCallback(IPlayerState playerState)
        {
            playerState.AddCallback("InventoryCells[].CellState", OnCellStateUpdate);
            playerState.AddCallback("InventoryCells[].ItemId", OnItemIdUpdate);
            playerState.AddCallback("InventoryCells[].RemainNumberOfUse", OnRemainNumberOfUseUpdate);
            playerState.AddCallback("InventoryCells[].TotalNumberOfUse", OnTotalNumberOfUseUpdate);
        }

        /// <summary>
        /// Fills a new array with the current cells in index order.
        /// </summary>
        private InventoryCellData[] GetExistingInventoryData()
        {
            var cells = new InventoryCellData[inventoryCells.Length];

            for (int i = 0, count = cells.Length; i < count; i++)
            {
                cells[i] = inventoryCells[i];
            }
            
            return cells;
        }

        /// <summary>
        /// Returns null when the id has no data or the data is not InventoryItemData. The level
        /// comes from the item's ability data.
        /// </summary>
        private InventoryDataClient GetInventoryDataFromItemId(int slotIndex, int itemId)
        {
            if (levelObjectData.GetItemData(itemId) is InventoryItemData datas)
            {
                var itemLevel = datas.AbilityData.Level;

                return new InventoryDataClient(slotIndex, datas, itemLevel);
            }

            return null;
        }

        /// <summary>
        /// Makes the same decision as OnItemIdUpdate: -1 raises OnItemRemoved, and any other id
        /// raises OnItemAdded, whose argument is null when the lookup fails.
        /// </summary>
        private void CheckItemSlotContent(int slotIndex, int newItemId)
        {
            if (newItemId == -1)
            {
                OnItemRemoved?.Invoke(slotIndex);
                return;
            }

            OnItemAdded?.Invoke(GetInventoryDataFromItemId(slotIndex, newItemId));
        }

        /// <summary>
        /// For a changed buffer slot, -1 reports a removal. A new id over an existing one reports
        /// the removal first and then the addition: 4 → 7 raises removed then added, while -1 → 7
        /// raises only added. No addition is raised when the item data is missing.
        /// </summary>
        private void CheckBufferSlotContent(int slotIndex, int newItemId)
        {
            if (newItemId == -1)
            {
                OnBufferCellRemoved?.Invoke(slotIndex);
                return;
            }
            
            if (cachedBufferedSlots[slotIndex] != -1)
            {
                OnBufferCellRemoved?.Invoke(slotIndex);
            }
            
            var args = GetEventArgsFromData(slotIndex, newItemId);
            if (args != null)
            {
                OnBufferCellAdded?.Invoke(args);
            }
        }

        private ItemChangerViewItemAddedEventArgs GetEventArgsFromData(int slotIndex, int dataId)
        {
            var data = levelObjectData.GetItemData(dataId);
            if (data != null)
            {
                var image = data.Image;
                var level = data.AbilityData.Level;
                var name = data.Name;
                return new ItemChangerViewItemAddedEventArgs(slotIndex, image, level, name);
            }

            return null;
        }

        /// <summary>
        /// Accepts any index below the number of cells.
        /// </summary>
        private bool IsValidCellIndex(int cellIndex)
        { 
            return inventoryCells.Length > cellIndex;
        }
        
        private InventoryCellData GetExistedInventoryCell(int cellIndex)
        {
            return inventoryCells[cellIndex];
        }

        /// <summary>
        /// Each cell callback takes the changed cell from the first array index. Callbacks with no
        /// index, or with an index the range check rejects, are ignored.
        /// </summary>
        private void OnCellStateUpdate(IState state, string path, ArrayIndices arrayIndices)
        {
            if (arrayIndices.Length > 0)
            {
                var cellIndex = arrayIndices[0];
                if (IsValidCellIndex(cellIndex))
                {
                    OnCellStateUpdated?.Invoke(cellIndex, (PlayerInventoryCellState)GetExistedInventoryCell(cellIndex).CellState);
                }
            }
        }
        
        private void OnItemIdUpdate(IState state, string path, ArrayIndices arrayIndices)
        {
            if (arrayIndices.Length > 0)
            {
                var cellIndex = arrayIndices[0];
                if (IsValidCellIndex(cellIndex))
                {
                    // An id of -1 means the cell was emptied. Otherwise OnItemAdded receives the
                    // looked-up data, which is null if the id is not an inventory item.
                    var itemId = GetExistedInventoryCell(cellIndex).ItemId;
                    if (itemId == -1)
                    {
                        OnItemRemoved?.Invoke(cellIndex);
                        return;
                    }

                    OnItemAdded?.Invoke(GetInventoryDataFromItemId(cellIndex, itemId));
                }
            }
        }
        
        private void OnRemainNumberOfUseUpdate(IState state, string path, ArrayIndices arrayIndices)
        {
            if (arrayIndices.Length > 0)
            {
                var cellIndex = arrayIndices[0];
                if (IsValidCellIndex(cellIndex))
                {
                    OnCellRemainNumberOfUseUpdated?.Invoke(cellIndex, GetExistedInventoryCell(cellIndex).RemainNumberOfUse);
                }
            }
        }
        
        private void OnTotalNumberOfUseUpdate(IState state, string path, ArrayIndices arrayIndices)
        {
            if (arrayIndices.Length > 0)
            {
                var cellIndex = arrayIndices[0];
                if (IsValidCellIndex(cellIndex))
                {
                    OnCellTotalNumberOfUseUpdated?.Invoke(cellIndex, GetExistedInventoryCell(cellIndex).TotalNumberOfUse);
                }
            }
        }
    }
}
