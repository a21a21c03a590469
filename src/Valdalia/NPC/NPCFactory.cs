/*
 * Builds a server-side NPC player. It starts from a regular player with a generated name and skin,
 * gives it one body at a random level position, slows it and flags it as an NPC, then adds an
 * NpcAgent and a behavior tree wired with shared services. Create ties the NPC's lifetime to its
 * bodies by asking the manager to kill the agent once the body container empties. All dependencies
 * come in through the constructor and are reused for every NPC created.
 */
using System.Collections.Generic;
using Valdalia.NPC.Core;
using Valdalia.Settings;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Valdalia.NPC
{
    public class NPCFactory : INPCFactory
    {
        private readonly IPlayerFactoryServer playersFactory;
        private readonly BodyFactory bodyFactory;

        private readonly BodySettings bodySettings;
        private readonly NPCSettings npcSettings;
        private readonly LevelSettings levelSettings;
        private readonly PlayerSettings playerSettings;

        private readonly BRZoneManagerServer brZoneManagerServer;

        private readonly PlayerInventoryServer playerInventoryServer;

        private readonly NpcContainer npcContainer;
        private readonly BodySplitterServer bodySplitterServer;
        private readonly NpcPriorityLevelsSettings npcPriorityLevelsSettings;

        public NPCFactory(
            IPlayerFactoryServer playersFactory,
            BodyFactory bodyFactory,
            BodySettings bodySettings,
            NPCSettings npcSettings,
            LevelSettings levelSettings,
            PlayerSettings playerSettings,
            BRZoneManagerServer bRZoneManagerServer,
            PlayerInventoryServer playerInventoryServer,
            NpcContainer npcContainer,
            BodySplitterServer bodySplitterServer,
            NpcPriorityLevelsSettings npcPriorityLevelsSettings)
        {
            this.playersFactory = playersFactory;
            this.bodyFactory = bodyFactory;
            this.bodySettings = bodySettings;
            this.npcSettings = npcSettings;
            this.levelSettings = levelSettings;
            this.playerSettings = playerSettings;
            this.playerInventoryServer = playerInventoryServer;
            this.brZoneManagerServer = bRZoneManagerServer;
            this.npcContainer = npcContainer;
            this.bodySplitterServer = bodySplitterServer;
            this.npcPriorityLevelsSettings = npcPriorityLevelsSettings;
        }

        /// <summary>
        /// Returns the player, not the agent; callers fetch NpcAgent from it, as NPCManager does.
        /// </summary>
        public ValdaliaPlayer Create(NPCManager npcManager)
        {
            ValdaliaPlayer valdaliaPlayer = playersFactory.CreatePlayer(null, GenerateUserToke());
            NpcAgent npcAgent = valdaliaPlayer.gameObject.AddComponent<NpcAgent>();
            // The spawn point comes from the level settings, which are given half of the default
            // body size.
            bodyFactory.CreateBody(valdaliaPlayer, levelSettings.GetRandomPosition(playerSettings.body.DefaultSize * 0.5f));
            // Adds a -0.1 speed effect to every NPC at creation.
            valdaliaPlayer.PlayerEffects.AddSpeedEffect(-0.1f);

            valdaliaPlayer.SetIsNpc(true);

            //Setup body with npc
            valdaliaPlayer.PlayerBodyContainer.OnEmpty += () => npcManager.KillNpc(npcAgent);
            // Setup runs after the first body exists, so the agent's body-change subscription only
            // sees later additions and removals.
            npcAgent.Setup(valdaliaPlayer, npcSettings, npcPriorityLevelsSettings);

            ApplySpecialAbility(valdaliaPlayer);

            SetupBehaviourTree(npcAgent);

            return valdaliaPlayer;
        }

        private UserToken GenerateUserToke()
        {
            // The -1 and the empty string are passed as they stand; only the name and the skin
            // index are generated.
            return new UserToken(GenerateName(), GenerateBodySkinId(), -1, string.Empty);
        }

        private string GenerateName()
        {
            return bodySettings.GetRandomName();
        }

        private int GenerateBodySkinId()
        {
            return bodySettings.GetRandomNpcBodySkinIndex();
        }

        private void SetupBehaviourTree(NpcAgent npcAgent)
        {
            // The tree component is added to the agent's object at run time and configured
            // straight after.
            BehaviorTree behaviourTree = npcAgent.gameObject.AddComponent<BehaviorTree>();
            SetBehaviorTreeDependencies(npcAgent, behaviourTree);
        }

        private void SetBehaviorTreeDependencies(NpcAgent npcAgent, BehaviorTree behaviourTree)
        {
            // The external behavior is shared from settings, while the safe and danger point lists
            // below are new for each NPC, so no two agents share perception results.
            behaviourTree.ExternalBehavior = npcSettings.ExternalBehavior;
            behaviourTree.SetVariableValue(SharedVariablesNames.BRZoneManagerServer, brZoneManagerServer);
            behaviourTree.SetVariableValue(SharedVariablesNames.NpcAgent, npcAgent);
            behaviourTree.SetVariableValue(SharedVariablesNames.SafePoints, new List<PerceptionPoint>());
            behaviourTree.SetVariableValue(SharedVariablesNames.DangerPoints, new List<PerceptionPoint>());
            behaviourTree.SetVariableValue(SharedVariablesNames.PlayerInventoryServer, playerInventoryServer);
            behaviourTree.SetVariableValue(SharedVariablesNames.NpcContainer, npcContainer);
            behaviourTree.SetVariableValue(SharedVariablesNames.BodySplitterServer, bodySplitterServer);
        }

        private void ApplySpecialAbility(ValdaliaPlayer npc)
        {
            // Abilities apply in the order listed in the NPC settings.
            foreach (SpecialAbilityData specialAbilityData in npcSettings.SpecialAbilityDatas)
            {
                specialAbilityData.Apply(npc);
            }
        }
    }
}
