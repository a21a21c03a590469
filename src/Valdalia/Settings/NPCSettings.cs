/*
 * Inspector asset for NPCs, holding: ability and split delays; item-slot and passive-effect
 * limits; behaviour tree tuning distances, intervals and a Behavior Designer ExternalBehavior
 * reference; debug drawing values; and special ability data.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "NPCSettings", menuName = "Settings/NPC/NPCSettings")]
    public class NPCSettings : ScriptableObject
    {
        /// <summary>
        /// Numeric fields without initializers read 0 until set on the asset. Only the slot and
        /// passive-effect limits have defaults, 2 and 3.
        /// </summary>
        [SerializeField]
        private float abilityUseTimeDelay;

        [Header("Effects and Items settings")]
        [SerializeField]
        private int maxItemSlotsCount = 2;

        [SerializeField]
        private int maxPassiveEffectsCount = 3;

        [Space]
        [Header("Behaviour tree settings")]
        [SerializeField]
        private float largestBodyUpdateTickRate;

        [SerializeField]
        private float perceptionRadius;

        [SerializeField]
        private float safeDetourDistance;

        [SerializeField]
        private float splitPreyDistance;

        [SerializeField]
        private float maxUpdateIntervalInSeconds;

        [SerializeField]
        private float percentsOfGuaranteedSafeZone;

        [SerializeField]
        private float splitTimeDelay;

        [SerializeField]
        private ExternalBehavior externalBehavior;

        [Space]
        [Header("Debug settings")]
        [SerializeField]
        private Color perceptionRadiusColor;

        [SerializeField]
        private float debugArcsRadius;

        [Space]
        [Header("Special settings")]
        [SerializeField]
        private SpecialAbilityData[] specialAbilityDatas;

        /// <summary>
        /// The property is named MaxSlotsCount but returns maxItemSlotsCount.
        /// </summary>
        public int MaxSlotsCount => maxItemSlotsCount;

        public int MaxPassiveEffectsCount => maxPassiveEffectsCount;

        public float PerceptionRadius => perceptionRadius;

        public Color PerceptionRadiusColor => perceptionRadiusColor;

        public float DebugArcsRadius => debugArcsRadius;

        public ExternalBehavior ExternalBehavior => externalBehavior;

        public float LargestBodyUpdateTickRate => largestBodyUpdateTickRate;

        public float AbilityUseTimeDelay => abilityUseTimeDelay;

        public float SafeDetourDistance => safeDetourDistance;

        public float PercentsOfGuaranteedSafeZone => percentsOfGuaranteedSafeZone;

        public float SplitPreyDistance => splitPreyDistance;

        public float SplitTimeDelay => splitTimeDelay;

        /// <summary>
        /// This returns the serialized array itself, so a caller that changes its elements changes
        /// what every other reader sees.
        /// </summary>
        public SpecialAbilityData[] SpecialAbilityDatas => specialAbilityDatas;
   }
}
