/*
 * Creates networked objects with BoltNetwork.Instantiate, adds a NetworkPOI to each, and parents
 * them under a group transform for each tag. Create(data) rejects null data and CreateObject
 * rejects a missing prefab; in both cases it logs an error and returns null. After instantiation,
 * the data's AddRequiredComponents runs on the new object. Create(prefab, parent) skips the data
 * path and the group lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class ObjectFactory : IObjectFactory
    {
        private const string Tag = nameof(ObjectFactory);
        private readonly Dictionary<string, Transform> groups;


        public ObjectFactory()
        {
            groups = new Dictionary<string, Transform>();
        }


        public GameObject Create(ISpawnableObjectData data)
        {
            if (data == null)
            {
                GameLogger.Error("ObjectFactory: Create NullReferenceException");
                return null;
            }

            return CreateObject(data);
        }


        public GameObject CreateObject(ISpawnableObjectData objectData)
        {
            if (objectData.Prefab == null)
            {
                GameLogger.Error($"{Tag}: CreateObject NullReferenceException with object data id: {objectData.Id}");
                return null;
            }

            var obj = CreateObject(objectData.Prefab, GetObjectGroup(objectData.GroupTag));
            // Components from the data are added only on this path, not through Create(prefab,
            // parent).
            objectData.AddRequiredComponents(obj);
            return obj;
        }

        public GameObject Create(GameObject prefab,Transform parentTransform)
        {
            if (prefab == null)
            {
                return null;
            }
            
            var obj = CreateObject(prefab, parentTransform);
            return obj;
        }
        

        private static GameObject CreateObject(GameObject prefab, Transform group)
        {
            var entity = BoltNetwork.Instantiate(prefab);
            entity.gameObject.AddComponent<NetworkPOI>();
            entity.transform.SetParent(group);
            
            return entity.gameObject;
        }


        /// <summary>
        /// A group root is created the first time a tag is seen and reused afterwards. A null or
        /// empty tag gives no parent, so the object stays at the scene root.
        /// </summary>
        private Transform GetObjectGroup(string groupTag)
        {
            if (string.IsNullOrEmpty(groupTag))
            {
                return null;
            }

            if (groups.ContainsKey(groupTag))
            {
                return groups[groupTag];
            }

            var group = new GameObject(groupTag).transform;
            groups.Add(groupTag, group);

            return group;
        }
    }
}
