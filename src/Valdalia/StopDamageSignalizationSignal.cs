/*
 * Wraps one player body, set in the constructor and read-only afterwards.
 */
namespace Valdalia
{
    public class StopDamageSignalizationSignal
    {
        public IPlayerBody PlayerBody  { get; }
        public StopDamageSignalizationSignal(IPlayerBody playerBody)
        {
            PlayerBody = playerBody;
        }
    }
}
