/*
 * Pairs a spawnable object and its type with a hand count that callers raise, lower or zero. The
 * count has no bounds and follows exactly the calls made.
 */
namespace Valdalia
{
    public class CollisionObject
    {
        public int Hands { get; private set; }
        public ISpawnableDataObject Object { get; }
        public ObjectType ObjectType { get; }

        public CollisionObject(int hands, ISpawnableDataObject collisionObject, ObjectType type)
        {
            Hands = hands;
            ObjectType = type;
            Object = collisionObject;
        }

        public void AddHand()
        {
            Hands++;
        }

        public void RemoveHand()
        {
            Hands--;
        }
        
        public void ResetHands()
        {
            Hands = 0;
        }
    }
}
