/*
 * Wraps one player body, set in the constructor and read-only afterwards.
 */
namespace Valdalia
{
    public class StartDamageSignalizationSignal
    {
        public IPlayerBody PlayerBody  { get; }
        public StartDamageSignalizationSignal(IPlayerBody playerBody)
        {
            PlayerBody = playerBody;
        }
    }
}
