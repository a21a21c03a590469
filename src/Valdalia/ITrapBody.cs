/*
 * Trap body that records the id of the player who owns it.
 */
namespace Valdalia
{
    public interface ITrapBody : IBody, IPhysicalObject
    {
        void SetOwnerId(int ownerId);
    }
}
