/*
 * Turns the fade of effect visuals on or off for player bodies. It works either on every body in
 * the container set by Setup, with zero elapsed time, or on one body with a given elapsed time.
 * The all-bodies call does nothing before Setup or after Dispose.
 */
namespace Valdalia
{
    public class PlayerEffectsVfxFadeApplier : IPlayerEffectsVfxFadeApplier
    {
        private PlayerBodyContainer playerBodyContainer;

        public void Setup(PlayerBodyContainer playerBodyContainer)
        {
            this.playerBodyContainer = playerBodyContainer;
        }

        public void Dispose()
        {
            playerBodyContainer = null;
        }

        public void SetVfxFadeActive(bool isFadeActive, int effectLocalId)
        {
            if (playerBodyContainer != null)
            {
                SetVfxFadeActiveForAllBodies(isFadeActive, effectLocalId);
            }
        }

        /// <summary>
        /// used for delayed fade activation
        /// </summary>
        public void ActivateVfxFadeForBody(IPlayerBody playerBody, int effectLocalId, float fadedTime)
        {
            // The time handler passes in how long the fade has already been running, so a body
            // that joins late starts part-way through the fade.
            if (!playerBody.IsNull())
            {
                playerBody.SetVfxFadeActive(effectLocalId, true, fadedTime);
            }
        }

        private void SetVfxFadeActiveForAllBodies(bool isFadeActive, int effectLocalId)
        {
            foreach (var body in playerBodyContainer.Bodies)
            {
                body.SetVfxFadeActive(effectLocalId, isFadeActive, 0);
            }
        }
    }
}
