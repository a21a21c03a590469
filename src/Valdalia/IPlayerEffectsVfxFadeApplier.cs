/*
 * Fades effect visuals for a body container, either toggled per effect id or applied to one body
 * for a set time.
 */
namespace Valdalia
{
    public interface IPlayerEffectsVfxFadeApplier
    {
        void Setup(PlayerBodyContainer playerBodyContainer);

        void Dispose();

        void SetVfxFadeActive(bool isFadeActive, int effectLocalId);

        void ActivateVfxFadeForBody(IPlayerBody playerBody, int effectLocalId, float fadedTime);
    }
}
