/*
 * Destroys its game object once the first ParticleSystem found on it or its children, checked
 * together with its own children, has no live particles left; Stop ends emission so existing
 * particles can die out.
 */
using UnityEngine;

namespace Valdalia.Utility
{
    public class VfxAutoDestroyer : MonoBehaviour
    {
        private ParticleSystem mainParticleSystems;

        void Awake()
        {
            mainParticleSystems = GetComponentInChildren<ParticleSystem>();
        }

        void Update()
        {
            if (mainParticleSystems.IsAlive(true) == false)
            {
                Destroy(gameObject);
            }
        }

        public void Stop()
        {
            mainParticleSystems.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
    }
}
