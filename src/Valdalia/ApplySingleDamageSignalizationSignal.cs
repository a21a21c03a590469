/*
 * Wraps one player body, set in the constructor and read-only afterwards.
 */
namespace Valdalia
{
    public class ApplySingleDamageSignalizationSignal
    {
        public IPlayerBody PlayerBody  { get; }
        public ApplySingleDamageSignalizationSignal(IPlayerBody playerBody)
        {
            PlayerBody = playerBody;
        }
    }
}
