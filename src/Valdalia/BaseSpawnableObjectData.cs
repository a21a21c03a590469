/*
 * Adds a prefab and a description to object data for spawnable things; subclasses define the group
 * tag, the object type and the components attached to a spawned GameObject.
 */
using Valdalia.Localization;
using NaughtyAttributes;
using UnityEngine;

namespace Valdalia
{
    public abstract class BaseSpawnableObjectData : BaseObjectData, ISpawnableObjectData
    {
       [Header("BaseSpawnableObjectData")]
        [SerializeField]
        [ShowAssetPreview(50, 50)]
        protected GameObject prefab;
        [SerializeField] private string description;
        public abstract string GroupTag { get; }
        public abstract ObjectType ObjectType { get; }
        public abstract void AddRequiredComponents(GameObject gameObj);
        public GameObject Prefab => prefab;

        /// <summary>
        /// description stores a key, which is looked up again on every read.
        /// </summary>
        public string Description => LocalizationDataBase.Instance.GetValueByKey(description);
    }
}
