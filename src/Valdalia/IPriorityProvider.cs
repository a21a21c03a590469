/*
 * Gives an integer priority for an NPC agent.
 */
using Valdalia.NPC;

namespace Valdalia
{
    public interface IPriorityProvider
    {
        int GetPriority(NpcAgent npcAgent);
    }
}
