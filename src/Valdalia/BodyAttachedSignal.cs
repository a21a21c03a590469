/*
 * Wraps one player body; BRZoneCell.CheckPlayerBodyInZone reads it to test that body's position.
 */
namespace Valdalia
{
    public class BodyAttachedSignal
    {
        public IPlayerBody PlayerBody { get; }

        public BodyAttachedSignal(IPlayerBody playerBody)
        {
            PlayerBody = playerBody;
        }        
    }
}
