/*
 * Wraps one player body, set in the constructor and read-only afterwards.
 */
namespace Valdalia
{
    public class BodyDetachedSignal
    {
        public IPlayerBody PlayerBody { get; }

        public BodyDetachedSignal(IPlayerBody playerBody)
        {
            PlayerBody = playerBody;
        }
    }
}
