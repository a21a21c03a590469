/*
 * Connects the player's inventory client to the inventory view in both directions. The constructor
 * subscribes to seven client events and the view's click event, creates as many cells as the
 * client reports, then replays the client's existing cells so the view matches current data.
 * Client events become view updates for one cell index, and a view click asks the client to use
 * the item in that cell. Dispose deactivates the cells and removes all eight subscriptions.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class InventoryViewPresenter
    {
        private const string Tag = "ItemViewPresenter";

        private readonly IInventoryView inventoryView;
        
        private readonly PlayerInventoryClient playerInventoryClient;

        public InventoryViewPresenter(IInventoryView inventoryView,
            PlayerInventoryClient playerInventoryClient,
            SavedPlayerData savedPlayerData)
        {
            this.inventoryView = inventoryView;
            this.playerInventoryClient = playerInventoryClient;

            playerInventoryClient.OnSelectCell += ClientInventory_OnSelectCell;
            playerInventoryClient.OnUnselectCell += ClientInventory_OnUnselectCell;
            playerInventoryClient.OnItemAdded += ClientInventory_OnItemAdded;
            playerInventoryClient.OnItemRemoved += ClientInventory_OnItemRemoved;

            playerInventoryClient.OnCellStateUpdated += PlayerInventoryClient_OnCellStateUpdated;
            playerInventoryClient.OnCellTotalNumberOfUseUpdated += PlayerInventoryClient_OnCellTotalNumberOfUseUpdated;
            playerInventoryClient.OnCellRemainNumberOfUseUpdated += PlayerInventoryClient_OnCellRemainNumberOfUseUpdated;
            

            inventoryView.OnItemSlotClick += InventoryView_OnItemSlotClick;

            // Cells must exist before CheckExistingItems, because every view update looks its cell
            // up by index.
            AddSlots(playerInventoryClient.TotalNumberOfCells);
            
            CheckExistingItems();
        }

        public void Dispose()
        {
            inventoryView.RemoveAllCells();
            
            playerInventoryClient.OnSelectCell -= ClientInventory_OnSelectCell;
            playerInventoryClient.OnUnselectCell -= ClientInventory_OnUnselectCell;
            playerInventoryClient.OnItemAdded -= ClientInventory_OnItemAdded;
            playerInventoryClient.OnItemRemoved -= ClientInventory_OnItemRemoved;
            playerInventoryClient.OnCellStateUpdated -= PlayerInventoryClient_OnCellStateUpdated;
            playerInventoryClient.OnCellTotalNumberOfUseUpdated -= PlayerInventoryClient_OnCellTotalNumberOfUseUpdated;
            playerInventoryClient.OnCellRemainNumberOfUseUpdated -= PlayerInventoryClient_OnCellRemainNumberOfUseUpdated;
            
            inventoryView.OnItemSlotClick -= InventoryView_OnItemSlotClick;
        }

        private void AddSlots(int maxSlotsCount)
        {
            inventoryView.CreateCells(maxSlotsCount);
        }
        
        private void CheckExistingItems()
        {
            // The array position is used as the cell index; null entries are skipped.
            var cellsInfo = playerInventoryClient.GetExistingInventoryCellsDataClient();
            if (cellsInfo != null)
            {
                for (int i = 0; i < cellsInfo.Length; i++)
                {
                    var cell = cellsInfo[i];
                    if (cell != null) 
                    {
                        // Uses are stored before the state so that entering ContainsItemReadyToUse
                        // can compute the fill right away; 2 of 4 uses gives 0.5.
                        PlayerInventoryClient_OnCellRemainNumberOfUseUpdated(i, cell.RemainNumberOfUse);
                        PlayerInventoryClient_OnCellTotalNumberOfUseUpdated(i, cell.TotalNumberOfUse);
                        // The state goes before the item so that SetItemSprite decides from the
                        // real state whether to show the sprite, and an active-item state has
                        // already switched the countdown on when AddItem gives it a length.
                        PlayerInventoryClient_OnCellStateUpdated(i, (PlayerInventoryCellState) cell.CellState);
                        

                        var data = playerInventoryClient.GetInventoryDataClientForCell(i);
                        if (data != null)
                        {
                            ClientInventory_OnItemAdded(data);
                        }
                    }
                }
            }
        }

        private void ClientInventory_OnItemAdded(InventoryDataClient inventoryDataClient)
        {
            // Only BaseEffectData abilities give a countdown: their Duration becomes the bar
            // length, and anything else gives 0.
            var abilityData = inventoryDataClient.InventoryItemData.AbilityData as BaseEffectData;
            var barAnimationTime = abilityData != null
                ? abilityData.Duration
                : 0.0f;
            
            inventoryView.AddItem(inventoryDataClient.CellIndex, 
                inventoryDataClient.InventoryItemData.Image, 
                inventoryDataClient.ItemLevel,
                barAnimationTime);
        }

        private void ClientInventory_OnItemRemoved(int cellIndex)
        {
            inventoryView.RemoveItem(cellIndex);
        }
        
        private void ClientInventory_OnUnselectCell(int cellIndex)
        {
            inventoryView.UnselectCell(cellIndex);
        }

        private void ClientInventory_OnSelectCell(int cellIndex)
        {
            inventoryView.SelectCell(cellIndex);
        }

        private void InventoryView_OnItemSlotClick(object sender, InventoryViewEventArgs inventoryViewEventArgs)
        {
            
            
            // The view reports only the index; the client decides whether the item is used.
            playerInventoryClient.UseItem(inventoryViewEventArgs.CellIndex);
        }
        
        private void PlayerInventoryClient_OnCellRemainNumberOfUseUpdated(int cellIndex, int remainNumberOfUse)
        {
            inventoryView.UpdateRemainNumberOfUse(cellIndex, remainNumberOfUse);
        }

        private void PlayerInventoryClient_OnCellTotalNumberOfUseUpdated(int cellIndex, int totalNumberOfUse)
        {
            inventoryView.UpdateTotalNumberOfUse(cellIndex, totalNumberOfUse);
        }

        private void PlayerInventoryClient_OnCellStateUpdated(int cellIndex, PlayerInventoryCellState playerInventoryCellState)
        {
            inventoryView.UpdateCellState(cellIndex, playerInventoryCellState);
        }
        
    }
}
