/*
 * Inventory item asset for traps, holding lifetime, activation delay, number to spawn, fly
 * distance and the trap prefab. Use spawns nothing itself. It fires a TrapSignal with this item,
 * the player and successCallback on the shared signal bus, and onEffectSuccessCallback is not
 * passed on.
 */
using System;
using UnityEngine;

namespace Valdalia {
    [CreateAssetMenu(fileName = "Trap", menuName = "Objects/Trap")]
    public class TrapItemData : InventoryItemData {
        [SerializeField] private float lifeTime = 15;
        [SerializeField] private float delayBeforeActivate = 0.5f;
        [SerializeField] private int numberOfTrapsToSpawn = 1;
        [SerializeField] private float flyDistance = 2;
        [SerializeField, Header("Trap Data")] private GameObject trapPrefab;
        
        public GameObject TrapPrefab => trapPrefab;
        public float LifeTime => lifeTime;
        public float DelayBeforeActivate => delayBeforeActivate;
        public float FlyDistance => flyDistance;
        public int NumberOfTrapsToSpawn => numberOfTrapsToSpawn;

        public override void Use(ValdaliaPlayer player, Action successCallback, Action onEffectSuccessCallback) {
            SignalBusGarage.SignalBus.Fire(new TrapSignal(this, player, successCallback));
        }
    }
}
