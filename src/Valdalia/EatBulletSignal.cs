/*
 * Pairs the eating player body with the eatable object, both set in the constructor and read-only.
 */
namespace Valdalia
{
    public class EatBulletSignal
    {
        public IPlayerBody EaterBody { get; }
        public IEatableObject EatableObject { get; }

        public EatBulletSignal(IPlayerBody eaterBody, IEatableObject eatableObject)
        {
            EaterBody = eaterBody;
            EatableObject = eatableObject;
        }
    }
}
