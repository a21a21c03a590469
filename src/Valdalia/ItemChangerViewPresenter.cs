/*
 * Relays the inventory client's buffer cells to the item-changer view, and sends the view's clicks
 * back to the client as buffer-item use. It also keeps the view's container placed on the player's
 * body. Each time the body holder reports an update, it converts the body's world position and
 * radius into screen space. Dispose clears the view's buffer cells and removes the four
 * subscriptions.
 */
using UnityEngine;
using Valdalia.UI;

namespace Valdalia
{
    public class ItemChangerViewPresenter
    {
        private readonly IItemChangerView itemChangerView;

        private readonly PlayerInventoryClient clientInventory;
        private readonly PlayerBodyItemHolderClient playerBodyItemHolder;

        private Camera mainCamera;
        /// <summary>
        /// Camera.main is looked up on first use and then cached.
        /// </summary>
        private Camera MainCamera => mainCamera ?? (mainCamera = Camera.main);

        public ItemChangerViewPresenter(IItemChangerView itemChangerView,
            PlayerBodyItemHolderClient playerBodyItemHolder,
            PlayerInventoryClient clientInventory)
        {
            this.itemChangerView = itemChangerView;
            this.playerBodyItemHolder = playerBodyItemHolder;
            this.clientInventory = clientInventory;
            clientInventory.OnBufferCellAdded += ClientInventory_OnBufferCellAdded;
            clientInventory.OnBufferCellRemoved += ClientInventory_OnBufferCellRemoved;
            
            playerBodyItemHolder.OnUpdateBody += PlayerBodyItemHolder_OnUpdateBody;
            itemChangerView.OnBufferedCellClicked += ItemChangerView_OnBufferedCellClicked;
        }

        public void Dispose()
        {
            RemoveAllCells();
            clientInventory.OnBufferCellAdded -= ClientInventory_OnBufferCellAdded;
            clientInventory.OnBufferCellRemoved -= ClientInventory_OnBufferCellRemoved;
            
            playerBodyItemHolder.OnUpdateBody -= PlayerBodyItemHolder_OnUpdateBody;
            itemChangerView.OnBufferedCellClicked -= ItemChangerView_OnBufferedCellClicked;
        }

        private void RemoveAllCells()
        {
            itemChangerView.RemoveAllBufferCells();
        }

        private void ClientInventory_OnBufferCellAdded(ItemChangerViewItemAddedEventArgs
            itemChangerViewItemAddedEventArgs)
        {
            itemChangerView.AddBufferCell(itemChangerViewItemAddedEventArgs);
        }

        private void ClientInventory_OnBufferCellRemoved(int cellIndex)
        {
            itemChangerView.RemoveBufferCell(cellIndex);
        }

        private void PlayerBodyItemHolder_OnUpdateBody(Vector2 position, float radius)
        {
            // The world position becomes a screen point and the radius in world units becomes
            // pixels, so the view can place and size its container around the body.
            var screenPosition = MainCamera.WorldToScreenPoint(position);
            var bodyRadius = CameraHelper.ConvertUnitsToPixels(radius);
            itemChangerView.UpdateContainer(screenPosition, bodyRadius);
        }

        private void ItemChangerView_OnBufferedCellClicked(int cellIndex)
        {
            clientInventory.UseBufferItem(cellIndex);
        }
    }
}
