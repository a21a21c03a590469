/*
 * View for buffer cells: it adds cells, removes one by index or all of them, moves the container
 * by position and radius, and reports the index of a clicked cell.
 */
using System;
using UnityEngine;

namespace Valdalia.UI
{
    public interface IItemChangerView
    {
        void AddBufferCell(ItemChangerViewItemAddedEventArgs itemChangerViewItemAddedEventArgs);

        void RemoveBufferCell(int removedIndex);
        
        void RemoveAllBufferCells();

        void UpdateContainer(Vector2 position, float radius);
        
        event Action<int> OnBufferedCellClicked;
    }
}
