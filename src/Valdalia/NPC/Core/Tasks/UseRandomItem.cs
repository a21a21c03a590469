/*
 * Uses an item from the NPC player's inventory at most once per configured delay, picking the
 * first non-empty cell. The task always returns Success, whether or not an item was used.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using Valdalia.Settings;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class UseRandomItem : Action
    {
        [SerializeField] private SharedPlayerInventoryServer playerInventoryServer;
        [SerializeField] private SharedNpcSettings sharedNpcSettings;
        [SerializeField] private SharedNpcAgent sharedNpcAgent;

        /// <summary>
        /// Starts at 0, so the first use can happen on the first tick after Time.time rises above
        /// zero.
        /// </summary>
        private float nextTimeForUseItem;
        private string Tag = "UseRandomItem";

        public override TaskStatus OnUpdate()
        {
            TryUseRandomItem(sharedNpcAgent.Value);
            return TaskStatus.Success;
        }

        private void TryUseRandomItem(NpcAgent npcAgent)
        {
            if (IsTimeForUseItem())
            {
                ValdaliaPlayer player = npcAgent.ValdaliaPlayer;
                UseFirstNonEmptyItem(player);
            }
        }

        private bool IsTimeForUseItem()
        {
            return Time.time > nextTimeForUseItem;
        }

        private void UseFirstNonEmptyItem(ValdaliaPlayer player)
        {
            if (player == null)
            {
                return;
            }

            int index = player.PlayerInventoryHandlerServer.GetFirstNonEmptyCellIndex();

            // -1 means no cell holds an item. The cooldown is then not started, so the check
            // repeats on the next tick.
            if (index == -1)
            {
                return;
            }

            playerInventoryServer.Value.UseItem(player, index);
            // The cooldown starts only after a use: with a delay of 3 and a use at time 10, the
            // next use is allowed strictly after 13.
            nextTimeForUseItem = Time.time + sharedNpcSettings.Value.AbilityUseTimeDelay;
        }
    }
}
