/*
 * Pairs the eating player's id with the body being eaten, both fixed by the constructor.
 */
namespace Valdalia
{
    public class EatPlayerBodyEvenlySignal
    {
        public int EaterPlayerId { get; }
        public IPlayerBody EdibleBody { get; }

        public EatPlayerBodyEvenlySignal(int eaterPlayerId, IPlayerBody edibleBody)
        {
            EaterPlayerId = eaterPlayerId;
            EdibleBody = edibleBody;
        }
    }
}
