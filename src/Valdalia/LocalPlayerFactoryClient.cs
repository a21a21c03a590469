/*
 * Finishes the client-side setup of a started player and announces it. The constructor subscribes
 * to IClientCallbacks.OnPlayerStarted. For a non-null player whose Bolt entity is attached,
 * SetupLocalPlayer gives the player a client bounds calculator shared with the camera, wires
 * input, builds its inventory client and applies special abilities. It then hooks the audio,
 * push-up, vibration and effect handlers to the player's inventory and effects events, and finally
 * raises OnLocalPlayerSetupped.
 */
using System;
using UnityEngine;
using Valdalia.Utility;
using Valdalia.UI;

namespace Valdalia
{
    public class LocalPlayerFactoryClient
    {
        /// <summary>
        /// Raised after every handler is wired, so listeners receive a fully set up player.
        /// </summary>
        public event Action<ValdaliaPlayer> OnLocalPlayerSetupped;

        private readonly IPlayerCamera playerCamera;
        private readonly InputManager inputManager;
        private readonly AudioPickUpHandler audioPickUpHandler;
        private readonly UISettings uiSettings;
        private readonly PushupHandler pushupHandler;
        private readonly PlayerEffectsHandlerClient playerEffectsHandlerClient;
        private readonly VibrationManager vibrationManager;
        private readonly ISpecialAbilityApplier specialAbilityApplier;

        public LocalPlayerFactoryClient(IClientCallbacks clientCallbacks, IPlayerCamera playerCamera, PlayerSettings playerSettings, 
            AudioPickUpHandler audioPickUpHandler, UISettings uiSettings, PushupHandler pushupHandler, 
            InputManager inputManager, PlayerEffectsHandlerClient playerEffectsHandlerClient,
            VibrationManager vibrationManager, ISpecialAbilityApplier specialAbilityApplier)
        {
            this.playerCamera = playerCamera;
            this.inputManager = inputManager;
            this.audioPickUpHandler = audioPickUpHandler;
            this.uiSettings = uiSettings;
            this.pushupHandler = pushupHandler;
            this.playerEffectsHandlerClient = playerEffectsHandlerClient;
            this.vibrationManager = vibrationManager;
            this.specialAbilityApplier = specialAbilityApplier;

            // Because the subscription happens in the constructor, players started before this
            // instance exists are not handled.
            clientCallbacks.OnPlayerStarted += ClientCallbacks_OnPlayerStarted;
        }

        private void SetupLocalPlayer(ValdaliaPlayer player)
        {
            // The same calculator instance goes to the player and to the camera, so both work from
            // one bounds source.
            var playerBodyBoundsCalculator = new PlayerBodyBoundsCalculator(player.PlayerBodyContainer, isServer: false);
            player.SetPlayerBodyBoundsCalculator(playerBodyBoundsCalculator);
            player.SetupInputManager(inputManager);
            playerCamera.Setup(player.PlayerBodyContainer, playerBodyBoundsCalculator);

            // The inventory client must exist before the subscriptions below, which read
            // player.PlayerInventoryClient.
            player.SetupPlayerInventoryClient(uiSettings);
            specialAbilityApplier.ApplySpecialAbility(player);

            // Three handlers listen to the same OnItemAdded event, so a single item addition
            // reaches audio, push-up and vibration.
            SubscribeAudioPickUpHandler(player.PlayerInventoryClient);
            SubscribePushUpHandler(player.PlayerInventoryClient);
            SubscribeVibrationManager(player.PlayerInventoryClient);
            // Only effect removal is forwarded to playerEffectsHandlerClient here.
            SubscribePlayerEffectHandlerClient(player.PlayerEffectsDataContainerClient);

            OnLocalPlayerSetupped?.Invoke(player);
        }

        private void SubscribeAudioPickUpHandler(PlayerInventoryClient playerInventoryClient)
        {
            playerInventoryClient.OnItemAdded += audioPickUpHandler.OnItemAdded;
        }

        private void SubscribePushUpHandler(PlayerInventoryClient playerInventoryClient)
        {
            playerInventoryClient.OnItemAdded += pushupHandler.OnInventoryItemAdded;
        }

        private void SubscribePlayerEffectHandlerClient(PlayerEffectsDataContainerClient playerEffectsDataContainerClient)
        {
            playerEffectsDataContainerClient.OnRemoveEffectOnBody += playerEffectsHandlerClient.RemoveEffect;
        }

        private void SubscribeVibrationManager(PlayerInventoryClient playerInventoryClient)
        {
            playerInventoryClient.OnItemAdded += vibrationManager.PlayerInventoryClient_OnItemAdded;
        }

        #region callbacks
        private void ClientCallbacks_OnPlayerStarted(ValdaliaPlayer player)
        {
            // Setup needs an attached entity; any other player is skipped with no retry.
            if (player != null && player.entity.isAttached)
            {
                SetupLocalPlayer(player);
            }
        } 
        #endregion
    }
}
