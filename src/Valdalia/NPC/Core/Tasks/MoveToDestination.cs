/*
 * Steers the NPC toward the shared perception point by smoothing its input direction between ticks
 * and passing the result to the agent.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class MoveToDestination : Action
    {
        private const string Tag = "MoveToDestination";

        [SerializeField] private SharedPerceptionPoint sharedPerceptionPoint;
        [SerializeField] private SharedNpcAgent sharedNpcAgent;

        /// <summary>
        /// The smoothed direction and damping velocity persist across ticks, because SmoothDamp
        /// continues from the values of the previous call.
        /// </summary>
        private Vector2 currentDirection = Vector2.zero;
        private Vector2 currentDampVelocity;
        private float maxVelocity = 10f;
        private float smoothTime = 0.25f;
        private float deltaTime;

        public override void OnAwake()
        {
            // The tree's update interval is used as the time step, matching how often this task
            // actually runs rather than the frame time.
            deltaTime = BehaviorManager.instance.UpdateIntervalSeconds;
        }

        public override TaskStatus OnUpdate()
        {
            SetNpcDirection();
            return TaskStatus.Success;
        }

        private void SetNpcDirection()
        {
            var npc = sharedNpcAgent.Value;

            var position = npc.GetLargestBody().Position;
            var destination = sharedPerceptionPoint.Value;

            var directionTarget = (destination.Position - position).normalized;
            // The direction eases toward the unit target over about 0.25 s, with its speed of
            // change capped at 10 per second, so it can be shorter than unit length while turning.
            // If the body sits on the destination, the target is the zero vector.
            currentDirection =
                Vector2.SmoothDamp(currentDirection, directionTarget, ref currentDampVelocity, smoothTime, maxVelocity, deltaTime);
            npc.SetInputDirection(currentDirection);
        }
    }
}
