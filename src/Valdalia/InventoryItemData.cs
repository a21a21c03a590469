/*
 * Abstract base for items that sit in the inventory. It adds a flag for use while another item is
 * active and a use count. By default it spawns as an InventoryItemObject with a priority provider,
 * and subclasses define what using it does.
 */
using System;
using Valdalia.NPC.Core;
using UnityEngine;

namespace Valdalia
{
    public abstract class InventoryItemData : BaseItemData
    {
        private const string ObjectTag = "Item";

        [Header("InventoryItemData")]
        [SerializeField]
        protected bool canUseWhileActive;

        [SerializeField]
        [Header("InventoryItemData")]
        private int useCount;

        public override ObjectType ObjectType => ObjectType.InventoryItem;

        public override string GroupTag => ObjectTag;

        public bool CanUseWhileActive => canUseWhileActive;

        public int UseCount => useCount;
        
        /// <summary>
        /// Subclasses may replace this; BulletItemData attaches a BulletItem instead.
        /// </summary>
        public override void AddRequiredComponents(GameObject gameObj)
        {
            InventoryItemObject inventoryItemObject = gameObj.AddComponent<InventoryItemObject>();
            gameObj.AddComponent<ItemPriorityProvider>();
            
            inventoryItemObject.SetData(this);
        }
        
        public abstract void Use(ValdaliaPlayer player, Action successCallback, Action onEffectCompleteCallback);
    }
}
