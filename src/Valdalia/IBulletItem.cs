/*
 * Marker interface for bullet items, with no members.
 */
namespace Valdalia
{
    public interface IBulletItem
    {
    }
}
