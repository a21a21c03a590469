/*
 * Gives every item the same priority, read from the asking NPC's settings, whatever the item's own
 * state.
 */
using UnityEngine;
using Valdalia.NPC;

namespace Valdalia.NPC.Core
{
    public class ItemPriorityProvider : MonoBehaviour, IPriorityProvider
    {
        public int GetPriority(NpcAgent npcAgent)
        {
            return npcAgent.NpcPriorityLevelsSettings.ItemPriorityInfo.Priority;
        }
    }
}
