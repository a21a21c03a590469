/*
 * Inventory cell states: locked, empty, or holding a ready, blocked or active item.
 */
namespace Valdalia
{
    public enum PlayerInventoryCellState
    {
        Locked,
        Empty,
        ContainsItemReadyToUse,
        ContainsItemButBlocked,
        ContainsActiveItem,
        ContainsActiveItemWhichCanBeUsed
    }
}
