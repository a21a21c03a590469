/*
 * Gives every player in the container the start ability item of their skin, looked up by skin id,
 * through the server inventory.
 */
using UnityEngine;

namespace Valdalia
{
    public class StartUpItemDistributor
    {
        private const string Tag = "StartUpItemDistributor";
        
        private readonly PlayersContainer playersContainer;
        private readonly PlayerInventoryServer playerInventoryServer;
        private readonly BodySettings bodySettings;

        public StartUpItemDistributor(PlayersContainer playersContainer, PlayerInventoryServer playerInventoryServer, BodySettings bodySettings)
        {
            this.playersContainer = playersContainer;
            this.playerInventoryServer = playerInventoryServer;
            this.bodySettings = bodySettings;
        }
        
        public void DistributeStartUpItemToAllPlayers()
        {
            foreach (ValdaliaPlayer player in playersContainer.GetAllPlayers())
            {
                SkinData skinData = bodySettings.GetSkinBySkinId(player.UserData.SkinId);
                InventoryItemData startAbilityData = skinData.StartAbilityData;

                // Skipped when the skin defines no start item or has no inventory slots.
                if (startAbilityData != null && skinData.InventorySlotsCount > 0)
                {
                    playerInventoryServer.AddItem(player, startAbilityData);
                }
            }
        }
    }
}
