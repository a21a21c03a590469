/*
 * A networked particle effect whose transform is bound to state. The owner finds a child particle
 * system at attach and checks it each frame; once the system and its children are no longer alive,
 * it destroys the entity over the network. Non-owners apply the replicated Scale through a state
 * callback.
 */
using UnityEngine;
using Bolt;

namespace Valdalia
{
    public class ServerEffect : EntityBehaviour<IServerEffectVFX>
    {
        private const string Tag = "ServerEffect";

        private ParticleSystem mainParticleSystems;
        private bool isNeedCheckParticleSysytemLifeTime = false;
        private Transform cachedTransform;

        private void Awake()
        {
            cachedTransform = transform;
        }
        
        private void Update()
        {
            // The flag stays false on non-owners and is cleared after destruction, so Update does
            // nothing there.
            if (!isNeedCheckParticleSysytemLifeTime)
            {
                return;
            }

            // IsAlive(true) also counts child particle systems, so the effect lasts until all of
            // them have finished.
            if (!mainParticleSystems.IsAlive(true))
            {
                isNeedCheckParticleSysytemLifeTime = false;
                BoltNetwork.Destroy(gameObject);
            }
        }
        
        public override void Attached()
        {
            state.SetTransforms(state.Transform, cachedTransform);
            if (entity.isOwner)
            {
                SetupParticleSystems();
            }
            else
            {
                state.AddCallback("Scale", UpdateScale);
            }
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void SetScale(float scale)
        {
            // Only the owner writes Scale; on other peers the call has no effect.
            if (entity.isOwner)
            {
                state.Scale = scale;
            }
        }
        
        private void UpdateScale()
        {
            float scale = state.Scale;
            // Applies the replicated value uniformly on all three axes.
            transform.localScale = new Vector3(scale, scale, scale);
        }
        
        private void SetupParticleSystems()
        {
            mainParticleSystems = GetComponentInChildren<ParticleSystem>();
            isNeedCheckParticleSysytemLifeTime = true;
        }
    }
}
