/*
 * Marks a trap as a threat to every NPC whose player id differs from the owner id, and as neutral
 * to its owner. Until SetOwnerId runs, the owner id is 0.
 */
using UnityEngine;
using Valdalia.NPC;
using Valdalia.Settings;

namespace Valdalia.NPC.Core
{
    public class TrapPriorityProvider : MonoBehaviour, IPriorityProvider
    {
        private int ownerId;

        public int GetPriority(NpcAgent npcAgent)
        {
            NpcPriorityLevelsSettings npcPriorityLevels = npcAgent.NpcPriorityLevelsSettings;
            return npcAgent.ValdaliaPlayer.UserData.Id != ownerId ? npcPriorityLevels.TrapPriorityInfo.Priority : npcPriorityLevels.NeutralPointInfo.Priority;
        }

        public void SetOwnerId(int ownerId)
        {
            this.ownerId = ownerId;
        }
    }
}
