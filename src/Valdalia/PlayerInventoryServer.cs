/*
 * Server side of player inventory actions, driven by the static client callbacks for item use and
 * buffered-item use. AddItem puts item data into a free cell and blocks that cell if its effect is
 * already active. UseItem runs a cell's item with a process callback that blocks same-effect cells
 * and records statistics, and a success callback that clears the cell and, for effects, unblocks
 * cells again. Using a buffered item empties the selected cell, and a non-ticking item taken out
 * that way is respawned in the world.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public class PlayerInventoryServer
    {
        private const string Tag = nameof(PlayerInventoryServer);
        
        private readonly IGameStatistics gameStatistics;

        public PlayerInventoryServer(IGameStatistics gameStatistics)
        {
            this.gameStatistics = gameStatistics;
            // These callbacks are static, so the subscription lives as long as this instance stays
            // subscribed.
            GameStateServerCallbacks.OnClientUsedItem += GameStateServerCallbacks_OnClientUsedItem;
            GameStateServerCallbacks.OnClientUsedBufferItem += GameStateServerCallbacks_OnClientUsedBufferItem;
        }

        public void AddItem(ValdaliaPlayer player, InventoryItemData inventoryItemData)
        {
            PlayerInventoryHandlerServer inventoryHandler = player.PlayerInventoryHandlerServer;
            // With no empty cell, this overload does nothing with the item data.
            if (inventoryHandler.HasItemContainerEmptyCell())
            {
                int cellIndex = inventoryHandler.AddItemToItemContainer(inventoryItemData);
                BlockInventoryCell(player, cellIndex, true);
            }
        }
        
        public void AddItem(ValdaliaPlayer player, IInventoryItemObject inventoryItem)
        {
            PlayerInventoryHandlerServer inventoryHandler = player.PlayerInventoryHandlerServer;
            if (inventoryHandler.HasItemContainerEmptyCell())
            {
                // The world object is picked up only when a cell is free. Otherwise it stays in
                // the world and is held in the buffer container.
                inventoryItem.Pickup();
                int cellIndex = inventoryHandler.AddItemToItemContainer(inventoryItem.InventoryItemData);
                BlockInventoryCell(player, cellIndex, true);
            }
            else
            {
                inventoryHandler.AddItemInBufferContainer(inventoryItem);
            }
        }

        public void RemoveBufferedItem(ValdaliaPlayer player, IInventoryItemObject inventoryItem)
        {
            if (player != null)
            {
                player.PlayerInventoryHandlerServer.RemoveItemFromBufferContainer(inventoryItem);
            }
        }

        public void UseItem(ValdaliaPlayer player, int inventoryCellIndex)
        {
            PlayerInventoryHandlerServer playerInventory = player.PlayerInventoryHandlerServer;
            InventoryItemData itemData = playerInventory.GetInventoryCellItemData(inventoryCellIndex);

            // Missing item data is logged and the cell is cleared so it cannot be used again.
            if (itemData == null)
            {
                GameLogger.Error("PlayerInventoryServer: UseItem NullReferenceException");
                playerInventory.RemoveItemFromInventoryCell(inventoryCellIndex);
                return;
            }

            if (playerInventory.CanUseItemInInventoryCell(inventoryCellIndex))
            {
                // The process callback blocks every cell holding the same effect data once that
                // effect counts as in use, and reports the used pickup to statistics.
                Action processCallbackAction = () =>
                {
                    BlockInventoryCell(player, inventoryCellIndex, false);
                    TriggerGameStatistics(player, itemData);
                };
                
                Action  successCallback = () =>
                {
                    playerInventory?.RemoveItemFromInventoryCell(inventoryCellIndex);
                };
                
                // Only effect abilities add the unblock step. The combined delegate clears the
                // cell first, then unblocks the cells with that effect.
                if (itemData.AbilityData is BaseEffectData effectData)
                {
                    successCallback += () =>
                    {
                        playerInventory?.UnblockAllCellsWithEffect(effectData);
                    };
                }

                playerInventory.UseItemInInventoryCell(inventoryCellIndex, player, processCallbackAction, successCallback);
            }
        }

        /// <summary>
        /// Replaces the selected cell's content with a buffered item. A ticking item is stopped and
        /// removed without a drop. A non-ticking item is removed, and if it had data it is
        /// respawned at the buffered object's position.
        /// </summary>
        private void UseBufferedItem(ValdaliaPlayer player, int bufferedCellIndex)
        {
            PlayerInventoryHandlerServer playerInventory = player.PlayerInventoryHandlerServer;
            IInventoryItemObject inventoryItemObject = playerInventory.GetItemFromBufferContainer(bufferedCellIndex);

            int selectedCellIndex = playerInventory.SelectedCellIndex;
            // The item data and ticking state are read before removal, since removal empties the
            // cell.
            InventoryItemData itemData = playerInventory.GetInventoryCellItemData(selectedCellIndex);
            bool isTicking = playerInventory.IsItemInCellTicking(selectedCellIndex);
            if (isTicking)
            {
                playerInventory.StopTickingItemAndRemove(player, selectedCellIndex);
            }
            else
            {
                playerInventory.RemoveItemFromInventoryCell(selectedCellIndex);
            }

            if (itemData != null && !isTicking)
            {
                DropItem(itemData.Id, inventoryItemObject.Position);
            }
        }

        private static void DropItem(int itemId, Vector2 position)
        {
            LevelObjectSpawner.SpawnObject(itemId, position);
        }

        private void TriggerGameStatistics(ValdaliaPlayer player, InventoryItemData inventoryItemData)
        {
            AbilityData abilityData = inventoryItemData.AbilityData;
            if (abilityData != null)
            {
                gameStatistics.SetPlayerUsedPickUp(player.UserData.Id, abilityData);
            }
        }

        private void BlockInventoryCell(ValdaliaPlayer player, int inventoryCellIndex, bool isLockThisCell)
        {
            PlayerInventoryHandlerServer playerInventory = player.PlayerInventoryHandlerServer;
            // When the cell holds no effect data, nothing is blocked.
            BaseEffectData effectData = playerInventory?.GetEffectDataFromCell(inventoryCellIndex);
            if (effectData != null && player.PlayerEffectsDataContainerServer.IsActiveEffectAlreadyInUse(effectData))
            {
                // On add, only the new cell is blocked. On use, every cell with the same effect
                // data is blocked.
                if (isLockThisCell)
                {
                    playerInventory.BlockCellWithIndex(inventoryCellIndex);
                }
                else
                {
                    playerInventory.BlockAllCellsWithEffectData(effectData);
                }
            }
        }

        private void GameStateServerCallbacks_OnClientUsedBufferItem(ValdaliaPlayer player, int bufferItemIndex)
        {
            UseBufferedItem(player, bufferItemIndex);
        }

        private void GameStateServerCallbacks_OnClientUsedItem(ValdaliaPlayer player, int itemIndex)
        {
            UseItem(player, itemIndex);
        }
    }
}
