/*
 * Holds a serialized list of effect-type and prefab pairs, and each time the asset is enabled it
 * rebuilds a dictionary from them so that EffectsSpawnerServer can find a prefab by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "EffectsSpawnerSettings", menuName = "Settings/EffectsSpawnerSettings")]
    public class EffectsSpawnerSettings : ScriptableObject
    {
        [SerializeField] private EffectsSpawnerSettings.EffectStruct[] effectStructs;

        private Dictionary<EffectType, GameObject> effectMap = new Dictionary<EffectType, GameObject>();

        private void OnEnable()
        {
            // The map is cleared first so that a repeated OnEnable on the same instance starts
            // from an empty map.
            effectMap.Clear();
            if (effectStructs != null)
            {
                for (int i = 0, count = effectStructs.Length; i < count; i++)
                {
                    // Dictionary.Add throws on a duplicate key, so each EffectType may appear only
                    // once in the serialized list.
                    effectMap.Add(effectStructs[i].EffectType, effectStructs[i].EffectPrefab);
                }
            }
        }

        public GameObject GetPrefabByType(EffectType type)
        {
            if (effectMap.ContainsKey(type))
            {
                return effectMap[type];
            }

            // An unregistered type yields null rather than throwing.
            return null;
        }

        [Serializable]
        public class EffectStruct
        {
            [SerializeField] private GameObject effectPrefab;
            [SerializeField] private EffectType effectType;

            public GameObject EffectPrefab
            {
                get { return effectPrefab; }
            }

            public EffectType EffectType
            {
                get { return effectType; }
            }
        }
    }
}
