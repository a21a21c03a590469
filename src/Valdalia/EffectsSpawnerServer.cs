/*
 * Looks up the prefab registered for an effect type in the settings asset, has the object factory
 * instantiate it under the given parent, and returns the new object's ServerEffect component.
 */
using UnityEngine;

namespace Valdalia
{
    public class EffectsSpawnerServer
    {
        private readonly IObjectFactory objectFactory;
        private readonly EffectsSpawnerSettings effectsSpawnerSettings;

        public EffectsSpawnerServer(IObjectFactory objectFactory, EffectsSpawnerSettings effectsSpawnerSettings)
        {
            this.objectFactory = objectFactory;
            this.effectsSpawnerSettings = effectsSpawnerSettings;
        }

        public ServerEffect CreateEffect(EffectType type)
        {
            return CreateEffect(type, null);
        }

        public ServerEffect CreateEffect(EffectType type, Transform parent)
        {
            var effectPrefab = effectsSpawnerSettings.GetPrefabByType(type);
            if (effectPrefab == null)
            {
                // No prefab is registered for this type, so nothing is created and the caller gets
                // null.
                return null;
            }

            return objectFactory.Create(effectPrefab, parent).GetComponent<ServerEffect>();
        }
    }
}
