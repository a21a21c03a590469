/*
 * Static helpers for a looping horizontal scroller that keeps a fixed pool of cells. They map a
 * central data index onto pool slots, measure a row of cells, find the cell nearest a screen x,
 * step data indexes with wraparound, and rotate the pool array as cells are recycled. Array
 * rotation and trigger wiring are extension methods, and none of the helpers keeps state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Valdalia.UI.Scroll
{
    public static class SimpleScrollUtility
    {
        internal static LayoutElement InstantiatePadder(string name, Transform container)
        {
            GameObject padder = new GameObject(name, typeof(RectTransform), typeof(LayoutElement));
            // Passing false keeps the padder's local layout values instead of preserving its world
            // position.
            padder.transform.SetParent(container, false);
            return padder.GetComponent<LayoutElement>();
        }

        /// <summary>
        /// The central data index lands in slot numberOfCells - ceil(numberOfCells / 2). Higher
        /// indexes fill the slots after it and lower ones the slots before it, each wrapping around
        /// the data range. Example: 5 cells and 10 items with central 0 give 3 visible and 2 buffer
        /// slots, and the result [8, 9, 0, 1, 2].
        /// </summary>
        internal static int[] CalculateVisibleCellIndexes(int centralDataIndex, int numberOfData, int numberOfCells)
        {
            int[] dataIndexes = new int[numberOfCells];
            int visibleCellsCount = numberOfCells / 2 + (numberOfCells % 2);
            int bufferCellsCount = numberOfCells - visibleCellsCount;

            int i = 0;
            int cellIndex = numberOfCells - visibleCellsCount;
            int dataIndex = centralDataIndex;
            for (; i < visibleCellsCount; i++)
            {
                // The wrap check runs on every step, so a data set smaller than the pool repeats.
                if (dataIndex >= numberOfData)
                {
                    dataIndex = 0;
                }

                dataIndexes[cellIndex] = dataIndex;
                cellIndex++;
                dataIndex++;
            }

            i = 0;
            cellIndex = numberOfCells - visibleCellsCount - 1;
            dataIndex = centralDataIndex - 1;
            for (; i < bufferCellsCount; i++)
            {
                if (dataIndex < 0)
                {
                    dataIndex = numberOfData - 1;
                }

                dataIndexes[cellIndex] = dataIndex;
                cellIndex--;
                dataIndex--;
            }

            return dataIndexes;
        }

        internal static float GetCellsSize(int cellsCount, float cellSize, float selectedCellSize, float padding)
        {
            // One cell is at the selected size and the rest at the normal size, each normal cell
            // with its padding. Example: 5 cells, size 100, selected 300 and padding 40 give 4 *
            // 140 + 300 = 860.
            return (cellsCount - 1) * (cellSize + padding) + selectedCellSize;
        }

        /// <summary>
        /// Only screen x is compared. On a tie the earlier cell is kept, and an empty array returns
        /// null.
        /// </summary>
        internal static ISimpleScrollCell GetClosestCell(ISimpleScrollCell[] cells, float targetPoint, Func<Vector3, Vector3> toScreenConverter)
        {
            float minDistance = float.MaxValue;
            ISimpleScrollCell closestCell = null;
            for (int i = 0; i < cells.Length; i++)
            {
                var cell = cells[i];
                float distance = targetPoint - toScreenConverter(cell.Position).x;

                if (Mathf.Abs(distance) < Mathf.Abs(minDistance))
                {
                    minDistance = distance;
                    closestCell = cell;
                }
            }

            return closestCell;
        }

        internal static int GetNextDataIndex(int lastDataIndex, float direction, int numberOfData)
        {
            // A positive direction steps back and wraps to the last item; zero or a negative
            // direction steps forward and wraps to 0. Example with 10 items: (0, +1) gives 9 and
            // (9, -1) gives 0.
            return direction > 0 ? --lastDataIndex >= 0 ? lastDataIndex : numberOfData - 1 : ++lastDataIndex < numberOfData ? lastDataIndex : 0;
        }

        /// <summary>
        /// Rotates by one toward the end, so [a, b, c] becomes [c, a, b].
        /// </summary>
        internal static void ShiftElementsRight<T>(this T[] array)
        {
            array.ShiftElements(-1);
        }

        /// <summary>
        /// Rotates by one toward the start, so [a, b, c] becomes [b, c, a].
        /// </summary>
        internal static void ShiftElementsLeft<T>(this T[] array)
        {
            array.ShiftElements(1);
        }

        /// <summary>
        /// Each call adds a separate entry, so the action runs once per registration. The event
        /// data is dropped.
        /// </summary>
        internal static void AddListener(this EventTrigger eventTrigger, EventTriggerType triggerType, Action action)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry()
            {
                eventID = triggerType
            };

            entry.callback.AddListener((eventData) =>
            {
                action?.Invoke();
            });
            eventTrigger.triggers.Add(entry);
        }

        private static void ShiftElements<T>(this T[] array, int direction)
        {
            if (array == null || array.Length == 0 || direction == 0)
            {
                return;
            }

            // Only the sign of direction matters. The element where the walk starts is saved,
            // every slot copies its neighbour in the walk direction, and the saved element closes
            // the ring at stopIndex.
            direction = Mathf.Clamp(direction, -1, 1);
            int getIndex = direction < 0 ? array.Length - 1 : 0;
            int stopIndex = direction > 0 ? array.Length - 1 : 0;
            T element = array[getIndex];
            for (int i = getIndex; i != stopIndex + direction; i = i + direction)
            {
                if (i == stopIndex)
                {
                    array[i] = element;
                    break;
                }
                array[i] = array[i + direction];
            }
        }
    }
}
