/*
 * Inspector asset grouping ten PriorityInfo entries, one for each named target kind: food, traps,
 * danger bodies, prey bodies, split prey bodies, items, drops, danger bushes, danger zones and a
 * neutral point. Each getter returns its field directly.
 */
using Valdalia.NPC.Core;
using UnityEngine;

namespace Valdalia.Settings
{
    [CreateAssetMenu(fileName = "NpcPriorityLevelsSettings", menuName = "Settings/NPC/NpcPriorityLevels")]
    public class NpcPriorityLevelsSettings : ScriptableObject
    {
        [SerializeField]
        private PriorityInfo foodPriorityInfo;

        [SerializeField]
        private PriorityInfo trapPriorityInfo;

        [SerializeField]
        private PriorityInfo dangerBodyPriorityInfo;

        [SerializeField]
        private PriorityInfo preyBodyPriorityInfo;

        [SerializeField]
        private PriorityInfo splitPreyBodyPriorityInfo;

        [SerializeField]
        private PriorityInfo itemPriorityInfo;

        [SerializeField]
        private PriorityInfo dropPriorityInfo;

        [SerializeField]
        private PriorityInfo dangerBushPriorityInfo;

        [SerializeField]
        private PriorityInfo dangerZonePriorityInfo;

        /// <summary>
        /// This entry is named neutralPointInfo, without Priority in the name as the other nine
        /// have, in both the field and the property.
        /// </summary>
        [SerializeField]
        private PriorityInfo neutralPointInfo;

        /// <summary>
        /// The getters hand out the serialized entries unchanged. A new kind needs a serialized
        /// field and a getter paired in the same pattern.
        /// </summary>
        public PriorityInfo FoodPriorityInfo => foodPriorityInfo;
        public PriorityInfo TrapPriorityInfo => trapPriorityInfo;
        public PriorityInfo DangerBodyPriorityInfo => dangerBodyPriorityInfo;
        public PriorityInfo PreyBodyPriorityInfo => preyBodyPriorityInfo;
        public PriorityInfo SplitPreyBodyPriorityInfo => splitPreyBodyPriorityInfo;

        public PriorityInfo ItemPriorityInfo => itemPriorityInfo;
        public PriorityInfo DropPriorityInfo => dropPriorityInfo;
        public PriorityInfo DangerBushPriorityInfo => dangerBushPriorityInfo;
        public PriorityInfo DangerZonePriorityInfo => dangerZonePriorityInfo;
        public PriorityInfo NeutralPointInfo => neutralPointInfo;
    }
}
