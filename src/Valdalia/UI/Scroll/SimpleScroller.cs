/*
 * Runs an endless horizontal carousel on a ScrollRect. A fixed, odd-sized pool of cells sits
 * between two padder LayoutElements inside a content container six viewports wide. Each frame, a
 * cell that has fully left the viewport on the trailing side moves to the other end and takes the
 * next data index, while the padders trade one cell step so the other cells stay put; when a
 * padder gets too thin, the scroll re-centres at 0.5 and the padder widths absorb the jump. Cells
 * grow toward the selected size near the viewport centre, and once velocity drops, a coroutine
 * eases the nearest cell to the centre and reports it through OnCellSelected. Setup must supply
 * the controller before ReloadData builds the pool, and Update does nothing until then.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Valdalia.UI.Scroll
{
    [RequireComponent(typeof(EventTrigger))]
    public class SimpleScroller : MonoBehaviour
    {
        private const string Tag = "SimpleScroller";
        /// <summary>
        /// The container is made this many viewport widths wide, leaving room for the padders on
        /// both sides of the cells.
        /// </summary>
        private const float LoopScrollSizeFactor = 3 * 2;
        private const float ResetScrollPositionNormalized = 0.5f;
        /// <summary>
        /// This is the smallest per-frame change of the normalized position that the recycling step
        /// treats as movement.
        /// </summary>
        private const float ScrollVelocityThreshold = 0.000001f;
        /// <summary>
        /// This is the screen-pixel distance from the viewport centre at which a snap counts as
        /// done.
        /// </summary>
        private const float StopSnapExitThreshold = 2;

        [Header("Settings")]
        [SerializeField]
        private float padding = 40;

        [SerializeField]
        private float cellSize = 100;

        [SerializeField]
        private float selectedCellSize = 300;

        [SerializeField]
        [Space]
        private float snapTime = 1f;

        [SerializeField]
        private float snapForce = 5f;

        [SerializeField]
        private float snapVelocityThreshold = 0.1f;

        [SerializeField]
        [Space]
        private float maxScrollVelocity = 1000;

        [Header("Objects")]
        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private RectTransform viewport;

        private int numberOfData;
        private int numberOfSpawnCells;
        private int numberOfVisibleCells;
        private int numberOfBufferCells;
        private float contentSize;
        private float lastScrollPosition;
        private bool isDrag;
        /// <summary>
        /// True on a frame where the content was re-centred; cell scaling skips that frame.
        /// </summary>
        private bool isContentPositionWasReload;
        private bool isSnapping;
        private bool isCellSelected;
        private bool isDataSet;
        private bool isRenderModeCamera;
        private RectTransform container;
        private Camera uiCamera;
        private LayoutElement firstPadder;
        private LayoutElement lastPadder;
        private ISimpleScrollCell[] cells;
        private ISimpleScrollController scrollController;
        private EventTrigger eventTrigger;
        private IEnumerator snapingTween;

        public delegate void CellSelected(ISimpleScrollCell selectedCell);

        public event CellSelected OnCellSelected;

        public event Action OnCellUnselected;

        public float ContainerSize => container.rect.width;

        public float ViewPortSize => viewport.rect.width;

        public float CenterOfViewPort => Screen.width * 0.5f;

        /// <summary>
        /// Screen-space distances are divided by this ratio to get viewport units. Example: a 1080
        /// screen and a 540 viewport give 2, so 200 screen pixels are 100 units.
        /// </summary>
        public float ScreenViewRatio => Screen.width / ViewPortSize;

        public float ScrollPositionNormalized => scrollRect.horizontalNormalizedPosition;

        public float ScrollVelocity
        {
            get => scrollRect.velocity.x;
            private set => scrollRect.velocity = new Vector2(value, 0);
        }

        public ISimpleScrollCell[] ScrollCells => cells;

        private void Awake()
        {
            InitializeObjects();
            SetupContentContainer();
            ClearAllCells();
        }

        private void Update()
        {
            // Cells are recycled against the scroll position before a possible re-centre, and
            // scaling and snapping run after both. Velocity is clamped last.
            if (isDataSet)
            {
                UpdateCellsLoop();
                UpdateContentPosition();
                UpdateCellsScale();
                CheckSnap();
                UpdateSelectedCellStatus();
                ClampScrollVelocity();
            }
        }

        /// <summary>
        /// A camera switches screen-point conversion to WorldToScreenPoint; without one, cell
        /// positions are used as screen points.
        /// </summary>
        public void Setup(ISimpleScrollController scrollController, Camera uiCamera = null)
        {
            this.scrollController = scrollController;
            SetCameraUI(uiCamera);
        }

        /// <summary>
        /// Each step needs the result of the one before: visible count, then buffer count, then
        /// pool size (which allocates the array), then content size. The padders are created before
        /// the cells so cells can be inserted between them, and they are sized only after the
        /// scroll is centred.
        /// </summary>
        public void ReloadData(int selectedDataIndex = 0)
        {
            ClearAllCells();
            CalculateNumberOfVisibleCells();
            CalculateNumberOfBufferCells();
            CalculateSpawnNumberOfCells();
            CalculateContentSize();
            SetupPadders();
            LoadData(selectedDataIndex);
            ResetScrollPosition();
            ResetPaddersToSelectedCell();
            UpdateCellsScale();
            SetSelectedCell(selectedDataIndex);
        }

        /// <summary>
        /// Reuses the existing pool and the data count read by ReloadData, so ReloadData must have
        /// run first.
        /// </summary>
        public void JumpToDataIndex(int dataIndex)
        {
            JumpToData(dataIndex);
            ResetScrollPosition();
            ResetPaddersToSelectedCell();
            UpdateCellsScale();
            SetSelectedCell(dataIndex);
        }

        /// <summary>
        /// cellIndex is a position in the pool, not a data index.
        /// </summary>
        public void Snap(int cellIndex)
        {
            if (isDataSet)
            {
                cellIndex = Mathf.Clamp(cellIndex, 0, cells.Length - 1);
                Snap(cells[cellIndex]);
            }
        }

        /// <summary>
        /// Re-runs setup on every pooled cell with its current data index, which also resets size
        /// and selection weight. The cells must already exist from ReloadData.
        /// </summary>
        public void UpdateData()
        {
            foreach (var cell in cells)
            {
                SetupCell(cell, cell.DataIndex);
            }
        }

        private void InitializeObjects()
        {
            container = scrollRect.content;
            if (viewport == null)
            {
                viewport = GetComponent<RectTransform>();
                if (viewport == null)
                {
                    GameLogger.Error($"{Tag}: You should setup 'Viewport' RectTransform");
                    // Returning here leaves the drag listeners unregistered.
                    return;
                }
            }

            eventTrigger = GetComponent<EventTrigger>();
            eventTrigger.AddListener(EventTriggerType.BeginDrag, OnStartDrag);
            eventTrigger.AddListener(EventTriggerType.EndDrag, OnEndDrag);
        }

        private void SetupContentContainer()
        {
            // Example: an 800-wide viewport gives a 4800-wide container; the height is unchanged.
            container.sizeDelta = new Vector2(ViewPortSize * LoopScrollSizeFactor, container.sizeDelta.y);
        }

        private void ClearAllCells()
        {
            isDataSet = false;
            for (int i = container.childCount - 1; i >= 0; i--)
            {
                Transform child = container.GetChild(i);
                // Destroy is deferred to the end of the frame, so the old children are detached
                // first and do not shift the sibling indexes of the new ones.
                child.SetParent(null, false);
                Destroy(child.gameObject);
            }
            cells = null;
        }

        private void SetCameraUI(Camera uiCamera)
        {
            if (uiCamera != null)
            {
                isRenderModeCamera = true;
                this.uiCamera = uiCamera;
            }
            else
            {
                isRenderModeCamera = false;
                this.uiCamera = null;
            }
        }

        private void CalculateNumberOfVisibleCells()
        {
            // Counts the selected cell plus as many normal cells with padding as fit, truncated.
            // Example: viewport 1000, selected 300, cell 100 and padding 40 give (1000 - 340 - 40)
            // / 140 + 1 = 5.43, so 5.
            numberOfVisibleCells = (int)((ViewPortSize - (selectedCellSize + padding) - padding) / (cellSize + padding) + 1);
        }

        private void CalculateNumberOfBufferCells()
        {
            float visibleCellsLength = GetCellsSize(numberOfVisibleCells);
            float bufferSpaceLength = ViewPortSize - visibleCellsLength;
            // This gives one buffer cell when the visible cells fill the viewport and two when
            // space is left, plus one more if the total would be even, so the pool size is odd.
            // Example: 5 visible cells need 860, leaving 140 of 1000, so there are 2 buffers and 7
            // cells.
            numberOfBufferCells = bufferSpaceLength <= 0 ? 1 : 2;
            if ((numberOfVisibleCells + numberOfBufferCells) % 2 == 0)
            {
                numberOfBufferCells += 1;
            }
        }

        private void CalculateSpawnNumberOfCells()
        {
            numberOfSpawnCells = numberOfVisibleCells + numberOfBufferCells;
            cells = new ISimpleScrollCell[numberOfSpawnCells];
        }

        private void CalculateContentSize()
        {
            // Example: 7 cells with the values above give 6 * 140 + 300 = 1140.
            contentSize = GetCellsSize(numberOfSpawnCells);
        }

        private void SetupPadders()
        {
            // FirstPadder becomes sibling 0. LastPadder starts at sibling 1 and is pushed back as
            // cells are inserted.
            firstPadder = SimpleScrollUtility.InstantiatePadder("FirstPadder", container);
            lastPadder = SimpleScrollUtility.InstantiatePadder("LastPadder", container);
        }

        private void LoadData(int firstDataIndex = 0)
        {
            numberOfData = scrollController.DataCount;

            int[] dataIndexes = SimpleScrollUtility.CalculateVisibleCellIndexes(firstDataIndex, numberOfData, numberOfSpawnCells);
            for (int i = 0; i < dataIndexes.Length; i++)
            {
                // Sibling i + 1 keeps each cell after FirstPadder and before LastPadder, in pool
                // order.
                InstantiateCell(out GameObject cellObject, i + 1);
                cells[i] = SetupCell(cellObject, dataIndexes[i]);
            }

            UpdateCellIndexes();
            // This flag is raised only after every cell exists, which lets Update start working on
            // the pool.
            isDataSet = true;
        }

        private void JumpToData(int dataIndex)
        {
            int[] dataIndexes = SimpleScrollUtility.CalculateVisibleCellIndexes(dataIndex, numberOfData, numberOfSpawnCells);
            for (int i = 0; i < dataIndexes.Length; i++)
            {
                SetupCell(cells[i], dataIndexes[i]);
            }

            UpdateCellIndexes();
        }

        private void InstantiateCell(out GameObject cellObject, int siblingIndex)
        {
            cellObject = Instantiate(scrollController.CellViewPrefab, container);
            cellObject.transform.SetSiblingIndex(siblingIndex);
        }

        private ISimpleScrollCell SetupCell(GameObject cellObject, int dataIndex)
        {
            var cell = cellObject.GetComponent<ISimpleScrollCell>();
            return SetupCell(cell, dataIndex);
        }

        private ISimpleScrollCell SetupCell(ISimpleScrollCell cell, int dataIndex)
        {
            scrollController.SetupCell(cell, dataIndex);
            cell.SetSize(cellSize);
            cell.SetSelectedWeight(0);
            cell.DataIndex = dataIndex;
            return cell;
        }

        private void ResetScrollPosition()
        {
            SetScrollPositionNormalized(ResetScrollPositionNormalized);
        }

        private void SetScrollPositionNormalized(float position)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(position);
        }

        private void ResetPaddersToSelectedCell()
        {
            // The container space the cells leave over is split evenly between the padders, less
            // one padding. Example: container 6000 and content 1140 give (6000 - 1140) / 2 - 40 =
            // 2390 each.
            float paddersSize = (ContainerSize - contentSize) / 2 - padding;
            // For an even pool, the first padder loses and the last gains half a cell step; an odd
            // pool gets no correction.
            float oddCorrection = numberOfSpawnCells % 2 == 0 ? (cellSize + padding) * 0.5f : 0;
            firstPadder.minWidth = paddersSize - oddCorrection;
            lastPadder.minWidth = paddersSize + oddCorrection;
        }

        private void UpdateCellsLoop()
        {
            // Positive when the normalized position fell since the last frame, negative when it
            // rose. At most one cell is recycled per frame.
            float offsetPosition = lastScrollPosition - ScrollPositionNormalized;
            lastScrollPosition = ScrollPositionNormalized;
            if (Mathf.Abs(offsetPosition) > ScrollVelocityThreshold)
            {
                var relocationCell = offsetPosition > 0 ? cells[cells.Length - 1] : cells[0];
                if (IsCellInvisible(relocationCell))
                {
                    float cellOffset = cellSize + padding;
                    // The new index continues from the opposite end of the pool: one before
                    // cells[0] when moving to the front, one after the last cell when moving to
                    // the back.
                    int dataIndex = SimpleScrollUtility.GetNextDataIndex(offsetPosition > 0 ? cells[0].DataIndex : cells[cells.Length - 1].DataIndex, offsetPosition, numberOfData);

                    if (offsetPosition > 0)
                    {
                        // Sibling 1 is directly after FirstPadder, and the rotation keeps cells[0]
                        // leftmost. Moving one cell step from the first padder to the last keeps
                        // the other cells where they were.
                        relocationCell.Transform.SetSiblingIndex(1);
                        SimpleScrollUtility.ShiftElementsRight(cells);
                        firstPadder.minWidth -= cellOffset;
                        lastPadder.minWidth += cellOffset;
                    }
                    else
                    {
                        // With FirstPadder at 0 and cells at 1..numberOfSpawnCells, this is the
                        // last cell slot, just before LastPadder.
                        relocationCell.Transform.SetSiblingIndex(numberOfSpawnCells);
                        SimpleScrollUtility.ShiftElementsLeft(cells);
                        firstPadder.minWidth += cellOffset;
                        lastPadder.minWidth -= cellOffset;
                    }
                    SetupCell(relocationCell, dataIndex);
                    // Index is renumbered after every rotation so it matches the array position.
                    UpdateCellIndexes();
                }
            }
        }

        private void UpdateContentPosition()
        {
            // Example: viewport 1000, cell 100 and padding 40 give 1140; once either padder is
            // thinner than that, the content re-centres unless a drag is running.
            float paddersSizeExit = ViewPortSize + cellSize + padding;
            bool onPadderExit = firstPadder.minWidth < paddersSizeExit || lastPadder.minWidth < paddersSizeExit;
            if (onPadderExit && !isDrag)
            {
                // Converts the offset from the centre into pixels of scrollable range. Example:
                // container 6000, viewport 1000 and position 0.7 give -(0.2 * 5000) = -1000, so
                // the first padder shrinks and the last grows by 1000 and the cells keep their
                // place.
                float scrollDiffPosition = -((ScrollPositionNormalized - ResetScrollPositionNormalized) * (ContainerSize - ViewPortSize));
                float velocityOffset = ScrollVelocity;
                ResetScrollPosition();
                ScrollVelocity = velocityOffset;
                firstPadder.minWidth += scrollDiffPosition;
                lastPadder.minWidth -= scrollDiffPosition;
                isContentPositionWasReload = true;
            }
            else
            {
                isContentPositionWasReload = false;
            }
        }

        private void UpdateCellsScale()
        {
            if (isContentPositionWasReload)
            {
                return;
            }

            // This is the distance at which a cell is back to normal size. Example: (300 + 100) /
            // 2 + 40 = 240; a cell 120 units from the centre gets lerp 0.5, size 200 and weight
            // 0.5.
            float selectedCellExitThreshold = (selectedCellSize + cellSize) * 0.5f + padding;
            for (int i = 0; i < cells.Length; i++)
            {
                var cell = cells[i];
                float currentCellDistance = Mathf.Abs(CenterOfViewPort - GetScreenPoint(cell.Position).x) / ScreenViewRatio;
                float lerpValue = Mathf.Clamp01(currentCellDistance / selectedCellExitThreshold);
                cell.SetSize(currentCellDistance < selectedCellExitThreshold ? Mathf.Lerp(selectedCellSize, cellSize, lerpValue) : cellSize);
                cell.SetSelectedWeight(1 - lerpValue);
            }
        }

        private void UpdateCellIndexes()
        {
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i].Index = i;
            }
        }

        private void CheckSnap()
        {
            // A snap starts only when no drag or snap is running, no cell is selected, and
            // velocity is below snapVelocityThreshold.
            bool startSnap = !isDrag && !isSnapping && !isCellSelected && Mathf.Abs(ScrollVelocity) < snapVelocityThreshold;
            if (startSnap)
            {
                Snap();
            }

            bool exitSnap = isDrag && isSnapping;
            if (exitSnap)
            {
                StopSnap();
            }
        }

        private void Snap()
        {
            ISimpleScrollCell closestCell = SimpleScrollUtility.GetClosestCell(cells, CenterOfViewPort, GetScreenPoint);
            Snap(closestCell);
        }

        private void Snap(ISimpleScrollCell cell)
        {
            if (isSnapping)
            {
                StopSnap();
            }

            // Duration scales with distance, so a cell one selection threshold away takes
            // snapTime. Example: 120 pixels at ratio 1 with threshold 240 and snapTime 1 gives 0.5
            // s; a cell already centred gets 0 and is selected at once.
            float distanceForAlign = CenterOfViewPort - GetScreenPoint(cell.Position).x;
            float alignDistance = ((selectedCellSize + cellSize) * 0.5f + padding) * ScreenViewRatio;
            float time = (Mathf.Abs(distanceForAlign) / alignDistance) * snapTime;
            snapingTween = DoSnap(cell, time);
            // The coroutine sets isSnapping before its first yield, so the flag is already true
            // when this call returns.
            StartCoroutine(snapingTween);
        }

        private void StopSnap()
        {
            if (isSnapping)
            {
                // Stopping the coroutine here skips the end of DoSnap, so no cell gets selected.
                StopCoroutine(snapingTween);
                isSnapping = false;
                snapingTween = null;
            }
        }

        private void SetSelectedCell(int dataIndex)
        {
            // The event fires for every pooled cell holding the index, so with fewer data items
            // than cells it can fire more than once.
            foreach (var scrollCell in cells)
            {
                if (scrollCell.DataIndex == dataIndex)
                {
                    SetSelectedCell(scrollCell);
                }
            }
        }

        private void SetSelectedCell(ISimpleScrollCell selectedCell)
        {
            isCellSelected = true;
            OnCellSelected?.Invoke(selectedCell);
        }

        private void UpdateSelectedCellStatus()
        {
            if (isCellSelected)
            {
                if (isDrag || isSnapping)
                {
                    isCellSelected = false;
                    OnCellUnselected?.Invoke();
                }
            }
        }

        private bool IsCellInvisible(ISimpleScrollCell cell)
        {
            // A cell is fully outside when its centre distance in viewport units, minus half a
            // cell, exceeds half the viewport. Example: viewport 1000, ratio 1 and cell 100: a
            // cell 560 away gives 510 > 500.
            return Mathf.Abs(CenterOfViewPort - GetScreenPoint(cell.Position).x) / ScreenViewRatio - (cellSize * 0.5f) > ViewPortSize * 0.5;
        }

        private void ClampScrollVelocity()
        {
            ScrollVelocity = Mathf.Clamp(ScrollVelocity, maxScrollVelocity * -1, maxScrollVelocity);
        }

        private float GetCellsSize(int cellsCount)
        {
            return SimpleScrollUtility.GetCellsSize(cellsCount, cellSize, selectedCellSize, padding);
        }

        private Vector3 GetScreenPoint(Vector3 position)
        {
            return !isRenderModeCamera ? position : uiCamera.WorldToScreenPoint(position);
        }

        private IEnumerator DoSnap(ISimpleScrollCell cell, float time)
        {
            float timePassed = 0f;
            isSnapping = true;

            while (timePassed < time)
            {
                float distanceForAlign = CenterOfViewPort - GetScreenPoint(cell.Position).x;
                if (Mathf.Abs(distanceForAlign) < StopSnapExitThreshold)
                {
                    break;
                }

                // The centre distance is turned into normalized scroll units and scaled by
                // snapForce and frame time. The lerp factor grows with elapsed time, so each step
                // starts near zero and approaches the full offset.
                float snapOffset = (distanceForAlign / (ContainerSize - ViewPortSize)) * snapForce * Time.deltaTime;
                SetScrollPositionNormalized(Mathf.Lerp(ScrollPositionNormalized, ScrollPositionNormalized - snapOffset, Mathf.Clamp01(timePassed / time)));
                // Elapsed time is unscaled, so the time limit ignores the game time scale, while
                // the step size follows scaled delta time.
                timePassed += Time.unscaledDeltaTime;
                yield return null;
            }

            // Reached both on timeout and on arrival within StopSnapExitThreshold. Zeroing
            // velocity stops drift before the cell is reported as selected.
            isSnapping = false;
            ScrollVelocity = 0f;
            SetSelectedCell(cell);
        }

        private void OnStartDrag()
        {
            isDrag = true;
        }

        private void OnEndDrag()
        {
            isDrag = false;
        }
    }
}
