/*
 * Turns item pickups and passive effect activations into pushups that show the item or effect
 * name, followed by the configured pick-item text and its image. It subscribes to effect
 * activation in its constructor. Inventory additions arrive through OnInventoryItemAdded, which is
 * called from outside.
 */
using Valdalia.UI.Settings;

namespace Valdalia.UI
{
    public class PushupHandler
    {
        private readonly IPushupManager pushupManager;
        private readonly PushupTextSettings pushupTextSettings;

        public PushupHandler(IPushupManager pushupManager, PlayerEffectsHandlerClient playerEffectsHandlerClient,
                             PushupTextSettings pushupTextSettings)
        {
            this.pushupManager = pushupManager;
            this.pushupTextSettings = pushupTextSettings;
            playerEffectsHandlerClient.OnEffectActivated += PlayerEffectsHandlerClient_OnEffectActivated;
        }

        public void OnInventoryItemAdded(InventoryDataClient inventoryDataClient)
        {
            InventoryItemData inventoryItemData = inventoryDataClient.InventoryItemData;

            if (!IsDebuff(inventoryItemData))
            {
                // PushupManager ignores sprite pushups whose image is null, so such items show
                // nothing.
                pushupManager.ShowPushup($"{inventoryItemData.Name} {pushupTextSettings.PickItem}", inventoryItemData.Image);
            }
        }

        private bool IsDebuff(InventoryItemData inventoryItemData)
        {
            // Only abilities that are BaseEffectData can count as debuffs; items with no ability
            // or another ability type always get a pushup.
            if (inventoryItemData.AbilityData != null)
            {
                if (inventoryItemData.AbilityData is BaseEffectData baseEffectData)
                {
                    return baseEffectData.IsDebuff;
                }
            }

            return false;
        }

        private void PlayerEffectsHandlerClient_OnEffectActivated(BaseEffectData baseEffectData, bool isEffectActive)
        {
            if (baseEffectData.IsPassive && !baseEffectData.IsDebuff)
            {
                pushupManager.ShowPushup($"{baseEffectData.Name} {pushupTextSettings.PickItem}", baseEffectData.Image);
            }
        }
    }
}
