using Valdalia.NPC;
using UnityEngine;

namespace Valdalia.NPC
{
    public interface INPCFactory
    {
        /// <summary>
        /// Returns an ValdaliaPlayer, so NPCs share the player type; the manager is passed in.
        /// </summary>
        ValdaliaPlayer Create(NPCManager npcManager);
    }
}
