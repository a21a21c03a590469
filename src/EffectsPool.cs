/*
 * Keeps idle visual-effect instances in stacks per prefab index, with EffectsPoolSettings injected
 * through Zenject. PreLoad fills each prefab's stack. Spawn maps a local effect id to a prefab
 * index through VfxMap, tops up an empty stack, pops an instance and resets it under the given
 * parent. Instances come back through EffectPoolObject.ReturnToPool into Despawn, which parks them
 * inactive under the pool, or destroys them when the stack is full or the index is unknown. Clean
 * destroys everything idle in the stacks and clears the preloaded flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class EffectsPool : MonoBehaviour, IEffectsPool, IPool {
    private const   string  Tag = "EffectsPool";
    
    [Header("Settings")]
    [SerializeField] private int                            preLoadedPrefabNumber           = 5;
    /// <summary>
    /// Caps the idle instances kept per effect; any return beyond this cap is destroyed instead of
    /// stored.
    /// </summary>
    [SerializeField] private int                            maxPrefabsNumberForEveryEffect  = 10;

    /// <summary>
    /// Holds only idle instances, keyed by prefab index; a spawned instance stays out of its stack
    /// until it is despawned.
    /// </summary>
    private readonly Dictionary<int, Stack<EffectPoolObject>> activePoolObjects = new Dictionary<int, Stack<EffectPoolObject>>();

    private Transform                                       cachedTransform;

    public  bool                                            IsPreLoaded     { get; private set; }
    
    private Transform                                       CachedTransform {
        get {
            if(cachedTransform == null) {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    private EffectsPoolSettings                             effectsPoolSettings;

    [Inject]
    public void Construct(EffectsPoolSettings effectsPoolSettings) {
        this.effectsPoolSettings = effectsPoolSettings;
    }
    
    public void PreLoad() {
        for(int i = 0, iCount = effectsPoolSettings.VfxPrefabs.Length ; i < iCount ; i++) {
            AddObjectsToPool(i, preLoadedPrefabNumber);
        }
        IsPreLoaded = true;
    }

    public void Clean() {
        foreach(var stack in activePoolObjects.Values) {
            while(stack.Count > 0) {
                Destroy(stack.Pop().gameObject);
            }
        }
        activePoolObjects.Clear();
        IsPreLoaded = false;
    }

    public GameObject Spawn(int objectLocalId, Transform parentTransform) {
        if(effectsPoolSettings.VfxMap.ContainsKey(objectLocalId)) {
            var poolObjectId = effectsPoolSettings.VfxMap[objectLocalId];
            
            // The stack is indexed directly, so the prefab index must already have been added by
            // PreLoad or an earlier top-up. A top-up adds half the preload count; with the default
            // of 5, that is (int)2.5 = 2 instances.
            if (activePoolObjects[poolObjectId].Count == 0) {
                AddObjectsToPool(poolObjectId, (int) (preLoadedPrefabNumber * 0.5f));
            }

            var obj = PopPoolObject(poolObjectId, parentTransform);
            return obj.gameObject;
        } else {
            return null;
        }
    }

    public void Despawn(EffectPoolObject poolObject, int poolObjectId) {
        if(activePoolObjects.ContainsKey(poolObjectId)) {
            // With the default cap of 10, a return that finds 10 idle instances already stacked
            // destroys the object instead.
            if(activePoolObjects[poolObjectId].Count >= maxPrefabsNumberForEveryEffect) {
                Destroy(poolObject.gameObject);
                return;
            }

            poolObject.gameObject.SetActive(false);
            // Reparenting under the pool takes the idle instance out of the hierarchy it was
            // spawned into, so destroying that parent later leaves the instance intact.
            poolObject.transform.parent = CachedTransform;
            activePoolObjects[poolObjectId].Push(poolObject);
        } else {
            Destroy(poolObject.gameObject);
        }
    }

    private EffectPoolObject PopPoolObject(int poolObjectId, Transform parentTransform) {
        var poolObject = activePoolObjects[poolObjectId].Pop();

        poolObject.gameObject.SetActive(true);
        ResetPoolObject(poolObject, parentTransform);

        return poolObject;
    }

    private EffectPoolObject InstantiatePoolObject(int poolObjectId) {
        if(effectsPoolSettings.VfxPrefabs != null && effectsPoolSettings.VfxPrefabs.Length > poolObjectId && effectsPoolSettings.VfxPrefabs[poolObjectId] != null) {
            // Instances start inactive under the pool and carry their prefab index, which Despawn
            // later uses to find the right stack.
            EffectPoolObject obj = Instantiate(effectsPoolSettings.VfxPrefabs[poolObjectId], CachedTransform);
            obj.Setup(this, poolObjectId);
            obj.gameObject.SetActive(false);
            
            return obj;
        } else {
            GameLogger.Error($"{Tag} there is no prefab for poolObjectId <{poolObjectId}>");
            return null;
        }
    }

    private void AddObjectsToPool(int objectId, int objectsCount) {
        // An index outside the prefab array adds nothing and creates no stack.
        if(effectsPoolSettings.VfxPrefabs == null || effectsPoolSettings.VfxPrefabs.Length <= objectId) {
            return;
        }
        
        if(!activePoolObjects.ContainsKey(objectId)) {
            activePoolObjects.Add(objectId, new Stack<EffectPoolObject>());
        }

        for(int i = 0 ; i < objectsCount ; i++) {
            activePoolObjects[objectId].Push(InstantiatePoolObject(objectId));
        }
    }

    private void ResetPoolObject(EffectPoolObject obj, Transform parentTransform) {
        var objTransform = obj.transform;
        objTransform.parent = parentTransform;
        objTransform.localPosition = Vector3.zero;
        objTransform.localScale = Vector3.one;
        objTransform.localRotation = Quaternion.identity;
        // Clears leftover particles from the last use; a prewarmed system is simulated for one
        // full duration so it starts in its steady state, and it is restarted when it is set to
        // play on awake.
        var particleSystems = obj.GetComponentsInChildren<ParticleSystem>();
        if(particleSystems != null) {
            for(int i = 0, iCount = particleSystems.Length ; i < iCount ; i++) {
                var particle = particleSystems[i];
                particle.Clear();
                if(particle.main.prewarm) {
                    particle.Simulate(particle.main.duration);
                    if(particle.main.playOnAwake) {
                        particle.Play();
                    }
                }
            }
        }
    }
}
