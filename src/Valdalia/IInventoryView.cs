/*
 * Contract for the whole inventory panel, addressed by cell index. CreateCells builds the slots
 * that later calls target, and clicks arrive through OnItemSlotClick. AddItem's barAnimationTime
 * is 0 when a caller omits it.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public interface IInventoryView
    {
        event EventHandler<InventoryViewEventArgs> OnItemSlotClick;

        void CreateCells(int cellsCount);

        void AddItem(int cellIndex, Sprite cellIcon, int itemLevel, float barAnimationTime = 0.0f);

        void RemoveItem(int cellIndex);

        void SelectCell(int cellIndex);

        void UnselectCell(int cellIndex);

        void UpdateCellState(int cellIndex, PlayerInventoryCellState playerInventoryCellState);

        void UpdateTotalNumberOfUse(int cellIndex, int totalNumberOfUse);

        void UpdateRemainNumberOfUse(int cellIndex, int remainNumberOfUse);

        void RemoveAllCells();
    }
}
