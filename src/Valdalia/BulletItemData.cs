/*
 * Inventory item asset for bullets. It forces "usable while active" on, attaches a BulletItem with
 * a priority provider to the spawned object, and applies its ability from the player's own
 * GameObject with no target.
 */
using System;
using Valdalia.NPC.Core;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "BulletItemData", menuName = "Objects/BulletItemData")]
    public class BulletItemData : InventoryItemData
    {
        public void OnValidate()
        {
            // Runs on editor validation, so the flag cannot be switched off in the inspector.
            canUseWhileActive = true;
        }
        
        /// <summary>
        /// Replaces the base setup instead of calling it, so a BulletItem is attached in place of a
        /// plain InventoryItemObject.
        /// </summary>
        public override void AddRequiredComponents(GameObject gameObj)
        {
            BulletItem bulletItem = gameObj.AddComponent<BulletItem>();
            gameObj.AddComponent<ItemPriorityProvider>();
            
            bulletItem.SetData(this);
        }
        
        public override void Use(ValdaliaPlayer player, Action successCallback, Action onEffectCompleteCallback)
        {
            AbilityData.Apply(player, player.gameObject, null, successCallback, onEffectCompleteCallback);
        }
    }
}
