/*
 * Event payload that names one inventory cell by index; the index is fixed at construction.
 */
using System;

public class InventoryViewEventArgs : EventArgs
{
    public InventoryViewEventArgs(int cellIndex)
    {
        CellIndex = cellIndex;
    }

    public int CellIndex { get; private set; }
}
