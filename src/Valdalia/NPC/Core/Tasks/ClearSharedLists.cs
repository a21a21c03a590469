/*
 * Behavior tree action that empties the shared safe and danger perception point lists in place and
 * succeeds on every update. The list objects themselves are kept, so every task holding the same
 * shared variables sees them empty. Both Values must be non-null.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class ClearSharedLists : Action
    {
        private const string Tag = "ClearSharedLists";
        
        [SerializeField] 
        private SharedPerceptionPointList sharedSafePerceptionPointList;
        [SerializeField] 
        private SharedPerceptionPointList sharedDangerPerceptionPointList;

        public override TaskStatus OnUpdate()
        {
            ClearSharedListsOfPerceptionPoints();
            return TaskStatus.Success;
        }
        
        private void ClearSharedListsOfPerceptionPoints()
        {
            sharedSafePerceptionPointList.Value.Clear();
            sharedDangerPerceptionPointList.Value.Clear();
        }
    }
}
