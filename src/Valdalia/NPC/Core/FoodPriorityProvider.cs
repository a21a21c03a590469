/*
 * Gives every food object the same priority, read from the asking NPC's settings, whatever its own
 * state.
 */
using UnityEngine;
using Valdalia.NPC;

namespace Valdalia.NPC.Core
{
    public class FoodPriorityProvider : MonoBehaviour, IPriorityProvider
    {
        public int GetPriority(NpcAgent npcAgent)
        {
            return npcAgent.NpcPriorityLevelsSettings.FoodPriorityInfo.Priority;
        }
    }
}
