/*
 * Scroll controller giving the data count and cell prefab; it fills a cell for a data index and
 * returns it.
 */
using UnityEngine;

namespace Valdalia.UI.Scroll
{
    public interface ISimpleScrollController
    {
        int DataCount { get; }
        
        GameObject CellViewPrefab { get; }

        ISimpleScrollCell SetupCell(ISimpleScrollCell cell, int dataIndex);
    }
}
