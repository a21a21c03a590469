/*
 * Keeps the list of live NPC agents and announces additions and removals. Removal always destroys
 * the agent's network object. Removing it from the list is optional.
 */
using System.Collections.Generic;
using Valdalia.NPC;
using UnityEngine;

namespace Valdalia
{
    public class NpcContainer
    {
        public List<NpcAgent> NpcAgents { get; } = new List<NpcAgent>();

        public event System.Action<NpcAgent> OnNpcAdded;
        public event System.Action<NpcAgent> OnNpcRemoved;

        public void AddNpc(NpcAgent npcAgent)
        {
            NpcAgents.Add(npcAgent);
            
            OnNpcAdded?.Invoke(npcAgent);
        }

        /// <summary>
        /// With removeFromList false the list entry stays, and the caller must drop it. The removal
        /// event fires after BoltNetwork.Destroy has been called.
        /// </summary>
        public void RemoveNpc(NpcAgent npcAgent, bool removeFromList)
        {
            if(removeFromList)
                NpcAgents.Remove(npcAgent);
            
            BoltNetwork.Destroy(npcAgent.gameObject);

            OnNpcRemoved?.Invoke(npcAgent);
        }
    }
}
