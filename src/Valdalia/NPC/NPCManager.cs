/*
 * Spawns NPCs through the factory into a shared container and removes them again, either one at a
 * time or all at once when a match ends.
 */
using UnityEngine;

namespace Valdalia.NPC
{
    public class NPCManager : INPCManager
    {
        public NpcContainer NpcContainer => npcContainer;

        private readonly INPCFactory npcFactory;
        private readonly NpcContainer npcContainer;

        private NPCManager(INPCFactory npcFactory, NpcContainer npcContainer, BRManager brManager)
        {
            this.npcFactory = npcFactory;
            this.npcContainer = npcContainer;

            brManager.OnMatchEnded += ResetAstarGraphsAndKillAllPlayers;
        }

        public void AddPlayers(int count)
        {
            for (int i = 0; i < count; i++)
            {
                AddNPC();
            }
        }

        public void KillAllNpcs()
        {
            // Each NPC is removed with removeFromList set to false so the list does not change
            // while it is being walked; it is cleared once afterwards.
            for (int i = 0; i < npcContainer.NpcAgents.Count; i++)
            {
                KillNpc(npcContainer.NpcAgents[i], false);
            }

            npcContainer.NpcAgents.Clear();
        }

        public void KillNpc(NpcAgent npcAgent, bool removeFromList = true)
        {
            if (npcAgent == null)
            {
                return;
            }

            npcContainer.RemoveNpc(npcAgent, removeFromList);
        }

        /// <summary>
        /// The factory receives this manager so the new NPC can request its own removal when its
        /// bodies are gone.
        /// </summary>
        private void AddNPC()
        {
            ValdaliaPlayer valdaliaPlayer = npcFactory.Create(this);
            npcContainer.AddNpc(valdaliaPlayer.GetComponent<NpcAgent>());
        }

        private void ResetAstarGraphsAndKillAllPlayers()
        {
            KillAllNpcs();
        }
    }
}
