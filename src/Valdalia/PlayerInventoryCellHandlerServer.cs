/*
 * Runs one inventory cell on the server as a small state machine and mirrors its state, item id
 * and use counts into the networked cell data. A cell starts Locked or Empty, and adding an item
 * makes it ready to use. Blocking toggles only between ready and blocked, and using an effect item
 * moves the cell to an active state. Trap and action items instead spend one use each time and ask
 * the owner, through OnNeedRemoveItem, to remove them when their uses run out. Removal clears
 * everything from any state except Locked and Empty.
 */
using System;

namespace Valdalia
{
    public class PlayerInventoryCellHandlerServer
    {
        private const string Tag = "PlayerInventoryCellHandlerServer";

        /// <summary>
        /// Raised with this cell's index. The owner then removes the item from its item container,
        /// which in turn calls RemoveItem here.
        /// </summary>
        public event Action<int> OnNeedRemoveItem;

        public InventoryItemData InventoryItemData { get; private set; }

        private readonly InventoryCellData inventoryCellData;
        private readonly int cellIndex;
        
        private PlayerInventoryCellState currentCellState;

        public PlayerInventoryCellHandlerServer(InventoryCellData inventoryCellData, int cellIndex, bool isCellLocked)
        {
            this.inventoryCellData = inventoryCellData;
            this.cellIndex = cellIndex;
            currentCellState = isCellLocked ? PlayerInventoryCellState.Locked : PlayerInventoryCellState.Empty;
            // Called even though the field was just set, so that the initial state is also written
            // to the networked cell data.
            SetCellState(currentCellState);
        }

        public void AddItem(InventoryItemData inventoryItemData)
        {
            // Adding to a locked or occupied cell is ignored.
            if (currentCellState == PlayerInventoryCellState.Empty)
            {
                SetupCellWithItemData(inventoryItemData);
            }
        }

        public void RemoveItem()
        {
            if (currentCellState != PlayerInventoryCellState.Locked && currentCellState != PlayerInventoryCellState.Empty)
            {
                RemoveItemFromCell();
            }
        }

        /// <summary>
        /// True for a ready item or for an active effect that allows reuse; blocked cells and plain
        /// active cells cannot be used.
        /// </summary>
        public bool CanUseItem()
        {
            return IsItemCanBeUsed();
        }

        public void UseItem(ValdaliaPlayer player, Action onSuccessCallback, Action onCompleteEffectCallback)
        {
            TryUseItem(player, onSuccessCallback, onCompleteEffectCallback);
        }

        public void BlockCell()
        {
            if (currentCellState == PlayerInventoryCellState.ContainsItemReadyToUse)
            {
                SetCellState(PlayerInventoryCellState.ContainsItemButBlocked);
            }
        }

        public void UnblockCell()
        {
            if (currentCellState == PlayerInventoryCellState.ContainsItemButBlocked)
            {
                SetCellState(PlayerInventoryCellState.ContainsItemReadyToUse);
            }
        }

        /// <summary>
        /// Null for an ability that is not effect data.
        /// </summary>
        public BaseEffectData GetEffectDataContainsInCell()
        {
            return InventoryItemData.IfNotNull()?.AbilityData as BaseEffectData;
        }

        public bool IsItemTicking()
        {
            // Both active states count as ticking, whether or not reuse is allowed.
            return currentCellState == PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed
                   || currentCellState == PlayerInventoryCellState.ContainsActiveItem;
        }
        
        /// <summary>
        /// Assumes an item is present; the inventory handler calls this only after IsItemTicking.
        /// </summary>
        public void TryStopItem(ValdaliaPlayer player)
        {
            if (InventoryItemData.AbilityData is BaseEffectData effectData)
            {
                effectData.StopEffect(player);
            }
        }

        #region Private methods

        private void SetupCellWithItemData(InventoryItemData inventoryItemData)
        {
            InventoryItemData = inventoryItemData;
            SetCellState(PlayerInventoryCellState.ContainsItemReadyToUse);
            inventoryCellData.ItemId = inventoryItemData.Id;
            inventoryCellData.TotalNumberOfUse = inventoryItemData.UseCount;
            inventoryCellData.RemainNumberOfUse = inventoryItemData.UseCount;
        }

        private void SetCellState(PlayerInventoryCellState playerInventoryCellState)
        {
            currentCellState = playerInventoryCellState;
            // The enum is stored in the networked data as its integer value.
            inventoryCellData.CellState = (int)currentCellState;
        }

        private bool IsItemCanBeUsed()
        {
            return currentCellState == PlayerInventoryCellState.ContainsItemReadyToUse
                || currentCellState == PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed;
        }
        
        private void TryUseItem(ValdaliaPlayer player, Action onSuccessCallback, Action onCompleteEffectCallback)
        {
            if (currentCellState == PlayerInventoryCellState.ContainsItemReadyToUse)
            {
                void OnUse()
                {
                    if (InventoryItemData == null)
                    {
                        return;
                    }
                    
                    // Example: UseCount 3 goes to 2, then 1, then 0 on the third use, which raises
                    // OnNeedRemoveItem. The cell state itself is not changed here.
                    if (InventoryItemData is TrapItemData || InventoryItemData.AbilityData is ActionData)
                    {
                        inventoryCellData.RemainNumberOfUse--;
                        if (inventoryCellData.RemainNumberOfUse == 0)
                        {
                            OnNeedRemoveItem?.Invoke(cellIndex);
                        }
                    }
                    else if (InventoryItemData.AbilityData is BaseEffectData)
                    {
                        // The state changes before the effect is used (BulletEffectData chains
                        // UseEffect after this callback), so a second use in the same call path
                        // sees the active state.
                        SetCellState(InventoryItemData.CanUseWhileActive
                            ? PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed
                            : PlayerInventoryCellState.ContainsActiveItem);
                    }
                }

                // OnUse runs only if Use invokes the success callback.
                InventoryItemData.Use(player, onSuccessCallback + OnUse, onCompleteEffectCallback);
            }
            else if (currentCellState == PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed)
            {
                // Reusing an active effect skips the item's Use and its use counters, calling the
                // effect directly with only the success callback.
                if (InventoryItemData.AbilityData is BaseEffectData containsDataInSlot)
                {
                    containsDataInSlot.UseEffect(player, onSuccessCallback);
                }
                else
                {
                    GameLogger.Error($"{Tag} TryUseItem currentCellState <{currentCellState}> 'Ability Data' <{InventoryItemData.AbilityData}> is NOT 'Base Effect Data'! Check it!");
                }
            }
        }

        private void RemoveItemFromCell()
        {
            // Item id -1 marks the networked cell as empty, the same value the inventory handler
            // sets for every cell at startup.
            InventoryItemData = null;
            SetCellState(PlayerInventoryCellState.Empty);
            inventoryCellData.ItemId = -1;
            inventoryCellData.TotalNumberOfUse = 0;
            inventoryCellData.RemainNumberOfUse = 0;
        }

        #endregion
    }
}
