/*
 * Inventory item whose ability comes from its spawnable data when that data is a BaseItemData;
 * otherwise AbilityData is null.
 */
namespace Valdalia
{
    public class BulletItem : InventoryItemObject, IBulletItem
    {
        public AbilityData AbilityData => (spawnableObjectData as BaseItemData)?.AbilityData;
    }
}
