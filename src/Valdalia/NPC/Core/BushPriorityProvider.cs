/*
 * Scores a bush for an NPC: the danger-bush priority when the bush check passes for the radius of
 * the NPC's largest body, otherwise the neutral priority, both read from that NPC's settings.
 */
using UnityEngine;
using Valdalia.NPC;
using Valdalia.Settings;

namespace Valdalia.NPC.Core
{
    public class BushPriorityProvider : MonoBehaviour, IPriorityProvider
    {
        private Bush bush;

        /// <summary>
        /// Picks up the Bush on the same object; Setup can replace it.
        /// </summary>
        private void Start()
        {
            bush = GetComponent<Bush>();
        }

        public int GetPriority(NpcAgent npcAgent)
        {
            float npcRadius = npcAgent.GetLargestBody().Radius;
            NpcPriorityLevelsSettings npcPriorityLevelSettings = npcAgent.NpcPriorityLevelsSettings;

            return bush.IsPlayerBodyLargerThanBush(npcRadius) ?
                npcPriorityLevelSettings.DangerBushPriorityInfo.Priority :
                npcPriorityLevelSettings.NeutralPointInfo.Priority;
        }

        public void Setup(Bush bush)
        {
            this.bush = bush;
        }
    }
}
