/*
 * Spawnable data for passive items: it attaches a PassiveItemObject and a priority provider, then
 * gives the object this asset.
 */
using Valdalia.NPC.Core;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "PassiveItemData", menuName = "Objects/PassiveItemData")]
    public class PassiveItemData : BaseItemData
    {
        private const string ObjectTag = "PassiveItem";

        public override string GroupTag => ObjectTag;

        public override ObjectType ObjectType => ObjectType.PassiveItem;

        public override void AddRequiredComponents(GameObject gameObj)
        {
            PassiveItemObject passiveItemObject = gameObj.AddComponent<PassiveItemObject>();
            gameObj.AddComponent<ItemPriorityProvider>();

            passiveItemObject.SetData(this);
        }
    }
}
