/*
 * Shows up to five buffered items as cells spread evenly on a circle around a container that
 * follows a given point. AddBufferCell builds a cell and a drawer with its own line renderer in
 * the slot the event arguments name, then re-spreads all cells; RemoveBufferCell and
 * RemoveAllBufferCells send drawers back and drop them. Positions rotate from the first occupied
 * slot's end position so that cell stays put while the rest are evenly spaced. UpdateContainer
 * eases the container toward a point and passes the radius to every drawer. Clicking a cell raises
 * OnBufferedCellClicked with its slot index.
 */
using System;


using UnityEngine;
using UnityEngine.UI.Extensions;

using Zenject;

namespace Valdalia.UI
{
    public class ItemChangerView : View, IItemChangerView
    {
        [SerializeField]
        [Header("Settings")]
        private ItemChangerBufferCell itemChangerBufferCellPrefab;
        [SerializeField]
        private Transform bufferContainer;

        /// <summary>
        /// Fixed five slots indexed by the slot number from the event arguments; null marks an
        /// empty slot, and occupied slots may have gaps.
        /// </summary>
        private readonly ItemChangerBufferCellDrawer[] bufferCellDrawers = new ItemChangerBufferCellDrawer[5];
        private ItemChangerViewSettings itemChangerViewSettings;
        private UISettings uiSettings;
        private MainCanvas mainCanvas;
        private int? activeBufferSlotIndex;
        private RectTransform parentContainer;
        private Camera uiCamera;
        /// <summary>
        /// SmoothDamp velocity kept between UpdateContainer calls so easing continues smoothly from
        /// frame to frame.
        /// </summary>
        private Vector2 smoothDampVelocity;

        private const float SmoothDampTime = 0.1f;

        public event Action<int> OnBufferedCellClicked;



        [Inject]
        public void Construct(ItemChangerViewSettings itemChangerViewSettings, UISettings uiSettings, MainCanvas mainCanvas)
        {
            this.itemChangerViewSettings = itemChangerViewSettings;
            this.uiSettings = uiSettings;
            this.mainCanvas = mainCanvas;
        }

        protected override void Awake()
        {
            // GetComponentInParent checks the parent itself first, so this is usually the parent's
            // RectTransform; UpdateContainer converts points into its local space.
            parentContainer = transform.parent.GetComponentInParent<RectTransform>();
            uiCamera = mainCanvas.UICamera;
        }

        public void AddBufferCell(ItemChangerViewItemAddedEventArgs itemChangerViewItemAddedEventArgs)
        {
            // An index of -1 means no slot, and nothing is created.
            if (itemChangerViewItemAddedEventArgs.Index == -1)
            {
                return;
            }

            // Each cell gets its own line renderer under bufferContainer at local origin and unit
            // scale, handed to its drawer.
            var uILineRenderer = new GameObject("UILineRenderer")
            {
                transform =
                {
                    parent = bufferContainer,
                    localPosition = Vector3.zero,
                    localScale = Vector3.one
                }
            }.AddComponent<UILineRenderer>();

            var itemLevel = itemChangerViewItemAddedEventArgs.ItemLevel;
            var itemSprite = itemChangerViewItemAddedEventArgs.ItemSprite;
            var itemName = itemChangerViewItemAddedEventArgs.ItemName;

            var itemChangerBufferCell = InstantiateBufferCell(itemLevel, itemSprite, itemName);
            var itemChangerBufferCellDrawer = new ItemChangerBufferCellDrawer(itemChangerViewSettings, itemChangerBufferCell,
                                                                              Vector3.zero, uILineRenderer);

            // Read before the new drawer is stored: -1 means the buffer was empty, so the lone new
            // cell gets a random point on the circle; otherwise the existing first cell's
            // direction anchors the layout.
            var firstCellDrawerIndex = GetFirstCellDrawerIndex();

            bufferCellDrawers[itemChangerViewItemAddedEventArgs.Index] = itemChangerBufferCellDrawer;

            UpdateAllCellDrawersPosition(firstCellDrawerIndex);
        }

        /// <summary>
        /// Remove item and update all the rest
        /// </summary>
        /// <param name="removedIndex">Index of item to remove</param>
        public void RemoveBufferCell(int removedIndex)
        {
            if (removedIndex >= bufferCellDrawers.Length || removedIndex < 0)
            {
                return;
            }

            var itemChangerBufferCellDrawer = bufferCellDrawers[removedIndex];
            if (itemChangerBufferCellDrawer != null)
            {
                // The drawer is sent back and its click handler removed before the slot is
                // cleared; the remaining cells are then re-spread around the first occupied slot.
                itemChangerBufferCellDrawer.MoveBack();
                itemChangerBufferCellDrawer.Cell.OnBufferCellClicked -= BufferCell_OnBufferCellClicked;
            }

            bufferCellDrawers[removedIndex] = null;
            UpdateAllCellDrawersPosition(GetFirstCellDrawerIndex());
        }

        public void RemoveAllBufferCells()
        {
            for (var i = 0; i < bufferCellDrawers.Length; i++)
            {
                if (bufferCellDrawers[i] != null)
                {
                    bufferCellDrawers[i].MoveBack();
                    // Unsubscribing here keeps a cell still being moved back from reporting clicks
                    // for a slot that is now empty.
                    bufferCellDrawers[i].Cell.OnBufferCellClicked -= BufferCell_OnBufferCellClicked;
                    bufferCellDrawers[i] = null;
                }
            }
        }

        /// <summary>
        /// Move the container along an arc smoothly
        /// </summary>
        /// <param name="position">Center container position relatively MAIN CANVAS (not screen!) </param>
        /// <param name="radius">Radius of arc container</param>
        public void UpdateContainer(Vector2 position, float radius)
        {
            // The container moves only when the point converts into parentContainer's space;
            // SmoothDamp with 0.1 s covers part of the distance each call, and each drawer's
            // offset follows the new radius.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentContainer, position, uiCamera, out var localPoint))
            {
                var newPosition = Vector2.SmoothDamp(bufferContainer.localPosition, localPoint, ref smoothDampVelocity, SmoothDampTime);
                bufferContainer.localPosition = newPosition;

                foreach (var cellDrawer in bufferCellDrawers)
                {
                    cellDrawer?.UpdateCenterOffset(radius);
                }
            }
        }

        private ItemChangerBufferCell InstantiateBufferCell(int itemLevel, Sprite itemSprite, string itemName)
        {
            var cell = Instantiate(itemChangerBufferCellPrefab, bufferContainer);
            cell.SetActive(false);
            cell.SetItemSprite(itemSprite);
            var itemLvlCol = GetCellBackgroundColor(itemLevel);
            cell.SetBackgroundColor(itemLvlCol);
            cell.SetItemName(itemName);
            cell.SetAlpha(itemChangerViewSettings.StartAlpha);
            cell.transform.localScale = itemChangerViewSettings.StartScale;
            cell.OnBufferCellClicked += BufferCell_OnBufferCellClicked;
            return cell;
        }

        private Vector3 GetNewPosition()
        {
            var numberOfExistingElements = GetCellDrawersLength();
            if (numberOfExistingElements == 0)
            {
                return GetRandomPosition();
            }

            var firstCellDrawer = GetFirstCellDrawer();
            // Takes the last of n+1 evenly spaced directions from the first drawer's end position;
            // with 2 cells that is 3 directions 120° apart, the start rotated twice.
            return GetEqualsPositionsOnCircle(numberOfExistingElements + 1, firstCellDrawer.EndPosition).LastItem();
        }

        private void UpdateAllCellDrawersPosition(int firstCellDrawerIndex)
        {
            var existingElements = GetCellDrawersLength();
            if (existingElements > 0)
            {
                // Example: three cells with the first in slot 1 give a 120° step; slot 1 keeps its
                // end position in positions[0], and the other two take positions[1] and
                // positions[2] in slot order.
                var positions = firstCellDrawerIndex == -1 ?
                    MathfGeometry.GetRandomEqualsVectorsOnCircle(itemChangerViewSettings.CellDistanceFromCenter, 1) :
                    GetEqualsPositionsOnCircle(existingElements,
                                               GetCellDrawerByIndex(firstCellDrawerIndex).EndPosition);
                // positions[0] is kept for the first drawer, so the others start at 1; in the
                // random case the single cell is not the -1 index and takes positions[0].
                var counter = firstCellDrawerIndex == -1 ? 0 : 1;
                var elementCounter = 0;
                for (var i = 0; i < bufferCellDrawers.Length; i++)
                {
                    // elementCounter stops the loop from reading past the positions array.
                    if (bufferCellDrawers[i] != null && elementCounter < existingElements)
                    {
                        if (i == firstCellDrawerIndex)
                        {
                            bufferCellDrawers[i].MoveToNewPosition(positions[0]);
                        }
                        else
                        {
                            bufferCellDrawers[i].MoveToNewPosition(positions[counter]);
                            counter++;
                        }

                        elementCounter++;
                    }
                }
            }
        }

        private Vector2 GetRandomPosition()
        {
            return MathfGeometry.GetRandomEqualsVectorsOnCircle(itemChangerViewSettings.CellDistanceFromCenter, 1).FirstItem();
        }

        private Vector2[] GetEqualsPositionsOnCircle(int numberOfPositions, Vector2 firstDirection)
        {
            var positions = new Vector2[numberOfPositions];
            positions[0] = firstDirection;
            // 360 divided by the count; each position is the previous one rotated by that angle,
            // so 4 positions give 90° steps.
            var angle = 360f / numberOfPositions;

            for (var i = 1; i < numberOfPositions; i++)
            {
                positions[i] = positions[i - 1].Rotate(angle);
            }

            return positions;
        }

        private int GetCellIndex(ItemChangerBufferCell cell)
        {
            // Falls back to slot 0 when no drawer holds the cell.
            var cellIndex = 0;
            for (int i = 0, length = bufferCellDrawers.Length; i < length; i++)
            {
                if (bufferCellDrawers[i] != null && bufferCellDrawers[i].Cell == cell)
                {
                    cellIndex = i;
                    break;
                }
            }

            return cellIndex;
        }


        private ItemChangerBufferCellDrawer GetCellDrawerByIndex(int index)
        {
            if (index < 0 || index >= bufferCellDrawers.Length)
            {
                return null;
            }

            return bufferCellDrawers[index];
        }

        private int GetEmptyIndex()
        {
            for (int i = 0, length = bufferCellDrawers.Length; i < length; i++)
            {
                if (bufferCellDrawers[i] == null)
                {
                    return i;
                }
            }

            return -1;
        }

        private int GetCellDrawersLength()
        {
            var length = 0;
            for (int i = 0, bufferCellDrawersLength = bufferCellDrawers.Length; i < bufferCellDrawersLength; i++)
            {
                if (bufferCellDrawers[i] != null)
                {
                    length++;
                }
            }
            return length;
        }

        private ItemChangerBufferCellDrawer GetFirstCellDrawer()
        {
            for (int i = 0, length = bufferCellDrawers.Length; i < length; i++)
            {
                if (bufferCellDrawers[i] != null)
                {
                    return bufferCellDrawers[i];
                }
            }
            return null;
        }

        private int GetFirstCellDrawerIndex()
        {
            for (int i = 0, length = bufferCellDrawers.Length; i < length; i++)
            {
                if (bufferCellDrawers[i] != null)
                {
                    return i;
                }
            }
            return -1;
        }

        private Color GetCellBackgroundColor(int itemLevel)
        {
            // Level 1 gets the level-1 colour; every other level, including 0 or 3, gets the
            // level-2 colour.
            return itemLevel == 1 ? uiSettings.InventoryButtonColorLvl1 : uiSettings.InventoryButtonColorLvl2;
        }

        private void BufferCell_OnBufferCellClicked(object sender, EventArgs e)
        {
            var cell = sender as ItemChangerBufferCell;
            if (cell != null)
            {
                // The slot index is reported, not a count of occupied cells, so gaps before the
                // cell are included.
                var cellIndex = GetCellIndex(cell);
                OnBufferedCellClicked?.Invoke(cellIndex);
            }
        }
    }
}
