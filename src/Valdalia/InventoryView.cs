/*
 * Holds four serialized inventory cells in a fixed array and routes per-index calls from the
 * presenter to them. CreateCells turns on the first cellsCount cells, resets each to unselected
 * and Locked, and forwards each cell's click as OnItemSlotClick with that cell's index. Every
 * other public method looks the cell up through GetCell and does nothing when it returns null.
 */
using System;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class InventoryView : View, IInventoryView
    {
        private const string Tag = "InventoryView";

        /// <summary>
        /// Starts with an empty delegate, so Invoke works with no subscribers.
        /// </summary>
        public event EventHandler<InventoryViewEventArgs> OnItemSlotClick = delegate { };
        
        [SerializeField]
        [Header("Cells")]
        private InventoryCell firstCell;

        [SerializeField]
        private InventoryCell secondCell;

        [SerializeField]
        private InventoryCell thirdCell;

        [SerializeField]
        private InventoryCell fourthCell;
        
        private UISettings uiSettings;

        private int? activeSlotIndex;

        /// <summary>
        /// Guards SetupCells so that Awake and CreateCells can both call it; whichever runs first
        /// builds the array.
        /// </summary>
        private bool isCellsSetuped;
        private IInventoryCell[] inventoryCells;

        [Inject]
        public void Construct(UISettings uiSettings) => this.uiSettings = uiSettings;

        protected override void Awake()
        {
            base.Awake();
            if (!isCellsSetuped)
            {
                SetupCells();
            }
        }

        public void CreateCells(int cellsCount)
        {
            if (!isCellsSetuped)
            {
                SetupCells();
            }
            
            for (int i = 0; i < cellsCount; i++)
            {
                var item = inventoryCells[i];
                
                item.SetActive(true);
                item.Setup(uiSettings);
                item.SetSelected(false);
                // Every created cell starts Locked until the presenter sends its real state.
                item.SetState(PlayerInventoryCellState.Locked);

                // A per-iteration copy: all iterations of the for loop share the variable i, so
                // capturing i would report cellsCount for every cell.
                var itemIndex = i;
                item.OnCellClicked += () => OnItemSlotClick.Invoke(this, new InventoryViewEventArgs(itemIndex));
            }
        }
        
        public void AddItem(int cellIndex, Sprite cellIcon, int itemLevel, float barAnimationTime = 0.0f) 
        {
            var cell = GetCell(cellIndex);
            if (cell.IsNull())
            {
                return;
            }

            // The sprite is cached and shown only if the cell's state allows it, then the colour,
            // the button and the countdown length are set.
            cell.SetItemSprite(cellIcon);
            cell.SetItemLevel(itemLevel);
            cell.SetButtonActive(true);
            cell.SetBarAnimationTime(barAnimationTime);
        }

        public void RemoveItem(int cellIndex)
        {
            var cell = GetCell(cellIndex);
            if (cell.IsNull())
            {
                return;
            }

            // Returns the cell to the empty sprite and colour and stops any pending countdown.
            cell.RemoveItemSprite();
            cell.SetButtonActive(false);
            cell.ResetBarAnimationTime();
        }

        public void SelectCell(int cellIndex)
        {
            var cell = GetCell(cellIndex);
            if (cell.IsNull())
            {
                return;
            }

            cell.SetSelected(true);
        }

        public void UnselectCell(int cellIndex)
        {
            var cell = GetCell(cellIndex);
            if (cell.IsNull())
            {
                return;
            }

            cell.SetSelected(false);
        }

        public void UpdateCellState(int cellIndex, PlayerInventoryCellState playerInventoryCellState)
        {
            var cell = GetCell(cellIndex);
            if (cell.IsNull())
            {
                return;
            }

            cell.SetState(playerInventoryCellState);
        }

        public void UpdateTotalNumberOfUse(int cellIndex, int totalNumberOfUse)
        {
            var cell = GetCell(cellIndex);
            if (cell.IsNull())
            {
                return;
            }

            cell.SetTotalNumberOfUse(totalNumberOfUse);
        }

        public void UpdateRemainNumberOfUse(int cellIndex, int remainNumberOfUse)
        {
            var cell = GetCell(cellIndex);
            if (cell.IsNull())
            {
                return;
            }

            cell.SetRemainNumberOfUse(remainNumberOfUse);
        }

        public void RemoveAllCells()
        {
            // Cells are only deactivated, not destroyed.
            foreach (var inventoryCell in inventoryCells)
            {
                inventoryCell.SetActive(false);
            }
        }

        private void SetupCells()
        {
            isCellsSetuped = true;
            inventoryCells = new IInventoryCell[]
            {
                firstCell,
                secondCell,
                thirdCell,
                fourthCell
            };
        }

        private IInventoryCell GetCell(int cellIndex)
        {
            // An index at or past the array length logs an error and gives null, as does a slot
            // left unassigned in the inspector; callers then return without acting.
            if (cellIndex >= inventoryCells.Length)
            {
                GameLogger.Error($"{Tag} GetCell Attempt to get out of range exception, with slot number: {cellIndex}");
                return null;
            }

            var cell = inventoryCells[cellIndex];
            if (cell.IsNull())
            {
                GameLogger.Error($"{Tag} GetSlot Attempt to get empty slot number: {cellIndex}");
                return null;
            }

            return cell;
        }
    }
}
