/*
 * Spawns item markers under its own transform and counts down their SpawnTime in one-second steps,
 * destroying each marker once its remaining time is one second or less.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Valdalia.UI
{
    public class SpawnItemMarker : MonoBehaviour
    {
        private const float UpdateTime = 1f;

        [SerializeField]
        private ItemMarker itemMarkerPrefab;

        private readonly List<ItemMarker> markers = new List<ItemMarker>();

        private float updateTimer;

        private void Update()
        {
            // The timer only advances while markers exist.
            if (markers.Count > 0)
            {
                updateTimer += Time.deltaTime;
                if (updateTimer >= UpdateTime)
                {
                    // Iterates backwards because ItemMarkerOnDestroy removes from the list. Each
                    // tick subtracts the accumulated time, so a marker with SpawnTime 2.5 drops to
                    // about 1.5, then about 0.5, and is removed on the third tick.
                    for (int i = markers.Count - 1; i >= 0; i--)
                    {
                        ItemMarker itemMarker = markers[i];
                        if (itemMarker.SpawnTime > UpdateTime)
                        {
                            itemMarker.DecreaseSpawnTime(updateTimer);
                        }
                        else
                        {
                            ItemMarkerOnDestroy(itemMarker);
                        }
                    }

                    updateTimer = 0F;
                }
            }
        }

        public void CreateItemMarker(Vector3 position, float time, float zoneRadius)
        {
            // Without a prefab the call is ignored silently.
            if (itemMarkerPrefab == null)
            {
                return;
            }

            ItemMarker itemMarker = Instantiate(itemMarkerPrefab, transform);
            itemMarker.ItemMarkerInitialize(position, time, zoneRadius);
            markers.Add(itemMarker);
        }

        public void RemoveAllMarkers()
        {
            for (int i = 0, count = markers.Count; i < count; i++)
            {
                markers[i].DestroySelf();
            }

            markers.Clear();
        }

        private void ItemMarkerOnDestroy(ItemMarker marker)
        {
            marker.DestroySelf();
            markers.Remove(marker);
        }
    }
}
