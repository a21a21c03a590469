/*
 * Succeeds only when the current shared perception point carries exactly the split-prey-body
 * priority from this agent's priority settings, so it tells whether the chosen destination is a
 * split prey body.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Conditional")]
    public class IsPreyBodyExist : Conditional
    {
        private const string Tag = "IsPreyBodyExist";

        [SerializeField] private SharedPerceptionPoint sharedPerceptionPoint;
        [SerializeField] private SharedNpcAgent sharedNpcAgent;

        private NpcAgent NpcAgent => sharedNpcAgent.Value;

        public override TaskStatus OnUpdate()
        {
            if (!IsPreyBodyIsSetAsDestination())
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }

        private bool IsPreyBodyIsSetAsDestination()
        {
            var priorities = NpcAgent.NpcPriorityLevelsSettings;
            // The comparison is exact equality on priority, so any other value fails, including
            // other positive priorities.
            if (sharedPerceptionPoint.Value.Priority == priorities.SplitPreyBodyPriorityInfo.Priority)
            {
                return true;
            }

            return false;
        }
    }
}
