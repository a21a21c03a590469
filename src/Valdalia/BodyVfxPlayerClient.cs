/*
 * Plays and stops a body's visual effects by effect local id, keeping at most one instance per id.
 * Effects are spawned from an IEffectsPool under a container transform, and both must be set
 * through SetEffectPool and SetVfxContainer before Play. Active effects are tracked in a
 * dictionary. Each creation or removal is announced to the effects active at that moment, so they
 * can react to one another. A spawned object without a BodyVFX component goes back to the pool, or
 * is destroyed if it has no EffectPoolObject.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Valdalia
{
    public class BodyVfxPlayerClient : MonoBehaviour
    {
        private const string Tag = "BodyVfxPlayer";

        private readonly Dictionary<int, BodyVFX> activeVfxs = new Dictionary<int, BodyVFX>();
        private Transform vfxContainerTransform;
        private IEffectsPool effectsPool;

        public void Play(int effectLocalId, float creationTime, bool isLocal)
        {
            // Playing an id that is already active does nothing, so the running instance keeps its
            // original creation time.
            if (activeVfxs.ContainsKey(effectLocalId))
            {
                return;
            }

            var vfxObject = effectsPool.Spawn(effectLocalId, vfxContainerTransform);
            // The pool can return null, in which case nothing is played or tracked.
            if (vfxObject == null) 
            {
                return;
            }

            var vfx = vfxObject.GetComponent<BodyVFX>();
            if (vfx == null)
            {
                GameLogger.Error($"{Tag}: Play vfx prefab with id <{effectLocalId}> don't have <BodyVfx> component");
                ReturnToPool(vfxObject);
                return;
            }

            vfx.Play(creationTime, isLocal);
            // The announcement goes out before the new effect is added, so existing effects hear
            // about it but the new one does not get its own creation notice.
            SayEffectCreated(vfx);

            activeVfxs.Add(effectLocalId, vfx);
        }

        public void Stop(int effectLocalId, bool isInstant)
        {
            if (!activeVfxs.ContainsKey(effectLocalId))
            {
                return;
            }

            var vfx = activeVfxs[effectLocalId];
            // The entry is removed before the announcement, so the stopped effect is not told
            // about its own removal.
            activeVfxs.Remove(effectLocalId);
            vfx.Stop(isInstant);
            vfx.SetFadeActive(false, 0);
            SayEffectRemoved(vfx);
        }

        public void SetVfxContainer(Transform vfxContainerTransform)
        {
            this.vfxContainerTransform = vfxContainerTransform;
        }

        public void SetEffectPool(IEffectsPool effectsPool)
        {
            this.effectsPool = effectsPool;
        }

        public void SetVfxFadeActive(int effectLocalId, bool isActive, float fadedTime)
        {
            if (!activeVfxs.ContainsKey(effectLocalId))
            {
                return;
            }

            // Fade requests for ids that are not playing are dropped.
            activeVfxs[effectLocalId].SetFadeActive(isActive, fadedTime);
        }

        void SayEffectCreated(BodyVFX bodyVfx)
        {
            foreach (var fx in activeVfxs.Values)
            {
                fx.EffectCreated(bodyVfx);
            }
        }

        void SayEffectRemoved(BodyVFX bodyVfx)
        {
            foreach (var fx in activeVfxs.Values)
            {
                fx.EffectRemoved(bodyVfx);
            }
        }

        void ReturnToPool(GameObject go)
        {
            // Objects that came from the pool carry EffectPoolObject and are handed back to it,
            // and any other object is destroyed outright.
            var effectPoolObject = go.GetComponent<EffectPoolObject>();
            if (effectPoolObject != null)
            {
                effectPoolObject.ReturnToPool();
            }
            else
            {
                Destroy(go);
            }
        }
    }
}
