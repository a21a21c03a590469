/*
 * Gives every drop the same priority, read from the asking NPC's settings, whatever the drop's own
 * state.
 */
using UnityEngine;
using Valdalia.NPC;

namespace Valdalia.NPC.Core
{
    public class DropPriorityProvider : MonoBehaviour, IPriorityProvider
    {
        public int GetPriority(NpcAgent npcAgent)
        {
            return npcAgent.NpcPriorityLevelsSettings.DropPriorityInfo.Priority;
        }
    }
}
