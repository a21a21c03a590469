/*
 * Connects player effect events to the effects icon view. Only passive effects are passed on:
 * activation adds or updates an icon and deactivation removes one. While it is being built, the
 * presenter sizes the passive pool from the current skin's slot count and passes the player's
 * positive effects time factor. Dispose removes the two handlers that the constructor added.
 */
using UnityEngine;


namespace Valdalia
{
    public class EffectsPictogramsViewPresenter
    {
        private readonly PlayerEffectsHandlerClient playerEffectsHandlerClient;
        private readonly IEffectsPictogramsView effectsPictogramsView;

        public EffectsPictogramsViewPresenter(PlayerEffectsHandlerClient playerEffectsHandlerClient,
            IEffectsPictogramsView effectsPictogramsView, BodySettings bodySettings,
            SavedPlayerData savedPlayerData, PlayerEffects playerEffects)
        {
            this.playerEffectsHandlerClient = playerEffectsHandlerClient;
            this.effectsPictogramsView = effectsPictogramsView;

            playerEffectsHandlerClient.OnEffectActivated += PlayerEffectsHandlerClient_OnEffectActivated;
            playerEffectsHandlerClient.OnEffectDeactivated += PlayerEffectsHandlerClient_OnEffectDeactivated;

            // The slot count comes from the skin in the saved player data, so the pool size is
            // fixed for the life of the view.
            var skinData = bodySettings.GetSkinBySkinId(savedPlayerData.SkinID);
            effectsPictogramsView.InstantiatePassivePictogramCells(skinData.PassiveSlotsCount, playerEffects.PositiveEffectsTimeFactor);
        }

        public void Dispose()
        {
            playerEffectsHandlerClient.OnEffectActivated -= PlayerEffectsHandlerClient_OnEffectActivated;
            playerEffectsHandlerClient.OnEffectDeactivated -= PlayerEffectsHandlerClient_OnEffectDeactivated;
        }

        /// <summary>
        /// isEffectInUse is passed through; the view uses it to decide whether the icon starts
        /// counting now or waits as an idle cell.
        /// </summary>
        private void PlayerEffectsHandlerClient_OnEffectActivated(BaseEffectData baseEffectData, bool isEffectInUse)
        {
            if (!baseEffectData.IsPassive)
            {
                return;
            }

            effectsPictogramsView.AddEffectPictogram(baseEffectData, isEffectInUse);
        }

        private void PlayerEffectsHandlerClient_OnEffectDeactivated(BaseEffectData baseEffectData)
        {
            if (!baseEffectData.IsPassive)
            {
                return;
            }

            effectsPictogramsView.RemoveEffectPictogram(baseEffectData);
        }
    }
}
