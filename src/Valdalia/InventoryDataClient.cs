/*
 * Immutable bundle of a cell index, the item's data and its level, which the inventory presenter
 * reads to fill a view cell when an item is added.
 */
namespace Valdalia
{
    public class InventoryDataClient
    {
        public int CellIndex { get; }
        
        public InventoryItemData InventoryItemData { get; }

        public int ItemLevel { get; }

        public InventoryDataClient(int cellIndex,
            InventoryItemData inventoryItemData,
            int itemLlevel)
        {
            CellIndex = cellIndex;
            InventoryItemData = inventoryItemData;
            ItemLevel = itemLlevel;
        }
    }
}
