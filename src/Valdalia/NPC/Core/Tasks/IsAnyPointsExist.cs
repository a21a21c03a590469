/*
 * Succeeds when the shared point lists selected by the two inspector flags are non-empty, and
 * fails otherwise.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Conditional")]
    public class IsAnyPointsExist : Conditional
    {
        [SerializeField] private SharedPerceptionPointList safePoints;
        [SerializeField] private SharedPerceptionPointList dangerPoints;

        [SerializeField] private bool checkSafePoints;
        [SerializeField] private bool checkDangerPoints;


        public override TaskStatus OnUpdate()
        {
            bool isTaskCompleted = false;

            // With neither flag set the task fails. When both are set, the danger result
            // overwrites the safe one, so only the danger list decides.
            if (checkSafePoints)
            {
                isTaskCompleted = safePoints.Value.Count != 0;
            }

            if (checkDangerPoints)
            {
                isTaskCompleted = dangerPoints.Value.Count != 0;
            }


            if (isTaskCompleted)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
