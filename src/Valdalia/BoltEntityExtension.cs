/*
 * Attaches NetworkPOI components to Bolt entities, either directly onto the entity or onto a new
 * trigger child object.
 */
using UnityEngine;

namespace Valdalia
{
    public static class BoltEntityExtension
    {
        public static NetworkPOI ActivatePOI(this BoltEntity entity, Vector2 size, int layer)
        {
            // Does the same child setup as the layer-only overload, then sets the visible size on
            // the new POI.
            NetworkPOI poi = ActivatePOI(entity, layer);
            poi.SetVisibleSize(size);
            return poi;
        }

        /// <summary>
        /// Unlike ActivatePOI, this adds no child, layer or collider.
        /// </summary>
        public static NetworkPOI AddPOI(this BoltEntity entity)
        {
            NetworkPOI poi = entity.gameObject.AddComponent<NetworkPOI>();
            return poi;
        }

        public static NetworkPOI ActivatePOI(this BoltEntity entity, int layer)
        {
            // The child starts at the entity's world position, and SetParent keeps that world
            // position, so it sits at the parent's origin.
            GameObject poiObject = new GameObject("POI")
            {
                transform =
                {
                    position = entity.gameObject.transform.position
                }
            };
            
            poiObject.transform.SetParent(entity.gameObject.transform);
            poiObject.layer = layer;

            // As a trigger, the collider reports overlaps without pushing bodies.
            BoxCollider2D collider = poiObject.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;

            NetworkPOI poi = poiObject.AddComponent<NetworkPOI>();
            return poi;
        }
    }
}
