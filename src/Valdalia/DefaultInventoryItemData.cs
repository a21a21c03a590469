/*
 * Concrete inventory item data whose use applies the linked ability, with the player's GameObject
 * as sender and no target.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "DefaultInventoryItemData", menuName = "Objects/DefaultInventoryItemData")]
    public class DefaultInventoryItemData : InventoryItemData
    {
        public override void Use(ValdaliaPlayer player, Action successCallback, Action onEffectCompleteCallback)
        {
            AbilityData.Apply(player, player.gameObject, null, successCallback, onEffectCompleteCallback);
        }
    }
}
