/*
 * Wrapper that forwards each spawnable-data member to the wrapped item. Every member is virtual,
 * so a subclass can replace selected values while the rest still come from the original.
 */
using UnityEngine;

namespace Valdalia
{
    public class OverrideObjectData : ISpawnableObjectData
    {
        private readonly ISpawnableObjectData itemData;
        public virtual int Id => itemData.Id;
        public virtual string GroupTag => itemData.GroupTag;
        public virtual ObjectType ObjectType => itemData.ObjectType;
        public virtual GameObject Prefab => itemData.Prefab;

        public OverrideObjectData(ISpawnableObjectData itemData)
        {
            this.itemData = itemData;
        }
        public virtual void AddRequiredComponents(GameObject gameObj)
        {
            itemData.AddRequiredComponents(gameObj);
        }
    }
}
