/*
 * Describes a trap to spawn, built from a TrapItemData and its owner's id. It supplies the item's
 * trap prefab and the Trap object type. AddRequiredComponents equips a spawned GameObject with a
 * TrapObject and a TrapPriorityProvider carrying the owner id.
 */
using Valdalia.NPC.Core;
using UnityEngine;

namespace Valdalia {
    public class SpawnableTrapData : OverrideObjectData {
        public int OwnerId { get; }
        public TrapItemData TrapItemData { get; }

        public override GameObject Prefab => TrapItemData.TrapPrefab;
        public override ObjectType ObjectType => ObjectType.Trap;

        public SpawnableTrapData(TrapItemData itemData, int ownerId) : base(itemData) {
            OwnerId = ownerId;
            TrapItemData = itemData;
        }

        public override void AddRequiredComponents(GameObject gameObj) {
            var trapObject = gameObj.AddComponent<TrapObject>();
            AddPathfindingComponents(gameObj);
            // SetData runs last, after both components are on the object.
            trapObject.SetData(this);
        }

        private void AddPathfindingComponents(GameObject gameObject) {
            var trapPriorityProvider = gameObject.AddComponent<TrapPriorityProvider>();
            trapPriorityProvider.SetOwnerId(OwnerId);
        }
    }
}
