/*
 * Contract for one clickable inventory slot that is driven only by setter calls: item sprite and
 * level, a timed bar, selection and cell state, and use counts. OnCellClicked carries no
 * arguments, so the subscriber must know which cell it listens to.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public interface IInventoryCell
    {
        event Action OnCellClicked;

        void SetActive(bool isActive);

        void Setup(UISettings uiSettings);

        void SetItemSprite(Sprite pickUpSprite);

        void SetItemLevel(int level);

        void SetBarAnimationTime(float barAnimationTime);

        void ResetBarAnimationTime();

        void RemoveItemSprite();

        void SetSelected(bool isSelected);

        void SetButtonActive(bool isActive);

        void SetState(PlayerInventoryCellState playerInventoryCellState);

        void SetTotalNumberOfUse(int totalNumberOfUse);

        void SetRemainNumberOfUse(int remainNumberOfUse);
    }
}
