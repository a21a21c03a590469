/*
 * Object that reports its ObjectType to collision handling.
 */
namespace Valdalia
{
    public interface ICollisionObject
    {
        ObjectType Type { get; }
    }
}
