/*
 * Client-side timer for effect visuals that can check one body's effect and start its fade.
 */
namespace Valdalia
{
    public interface IPlayerEffectsVfxTimeHandlerClient
    {
        void Start();

        void Stop();

        void CheckEffectFadeAndActivateIfNeeded(IPlayerBody playerBody, int effectLocalId);
    }
}
