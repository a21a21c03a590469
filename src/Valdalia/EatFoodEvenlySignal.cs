/*
 * Pairs a player with the eatable object that player is eating, both fixed at construction.
 */
namespace Valdalia
{
    public class EatFoodEvenlySignal
    {
        public ValdaliaPlayer Player { get; }
        public IEatableObject EatableObject { get; }

        public EatFoodEvenlySignal(ValdaliaPlayer player, IEatableObject eatableObject)
        {
            Player = player;
            EatableObject = eatableObject;
        }
    }
}
