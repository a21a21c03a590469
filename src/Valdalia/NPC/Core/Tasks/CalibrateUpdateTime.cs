/*
 * Behavior Designer action that returns Success on every update; OnUpdate reads neither of its
 * serialized shared variables.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class CalibrateUpdateTime : Action
    {
        [UnityEngine.SerializeField] 
        private SharedNpcSettings sharedNpcSettings;
        [UnityEngine.SerializeField] 
        private SharedNpcContainer sharedNpcContainer;

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
