/*
 * Kinds of world object; None is the zero default value.
 */
namespace Valdalia
{
    public enum ObjectType
    {
        None,
        Food,
        PlayerBody,
        InventoryItem,
        PassiveItem,
        Drop,
        Trap,
        Bullet
    }
}
