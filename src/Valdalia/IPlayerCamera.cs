/*
 * Camera contract that is set up with a body container and a bounds calculator, and can be reset.
 */
namespace Valdalia
{
    public interface IPlayerCamera
    {
        void Setup(PlayerBodyContainer bodyContainer, PlayerBodyBoundsCalculator playerBodyBoundsCalculator);

        void Reset();
    }
}
