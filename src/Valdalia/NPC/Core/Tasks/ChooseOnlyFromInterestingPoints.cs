/*
 * Behavior tree action that, in OnlySafePoints mode, picks the interesting point with the highest
 * priority (the nearest to the NPC on ties) and stores it as the shared destination; in any other
 * mode it fails. It does no arc filtering, so every interesting point is a candidate.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using Valdalia.NPC.Core.Math;
using Valdalia.Settings;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class ChooseOnlyFromInterestingPoints : Action
    {
        private const string Tag = "ChooseOnlyFromInterestingPoints";
        private const ChooseDirectionTypeMode Mode = ChooseDirectionTypeMode.OnlySafePoints;
        
        [SerializeField] 
        private SharedChoosedDirectionType choosedDirectionType;
        [SerializeField] 
        private SharedPerceptionPointList sharedInterestingPerceptionPointList;
        [SerializeField] 
        private SharedPerceptionPoint destination;
        [SerializeField] 
        private SharedNpcAgent sharedNpcAgent;
        [SerializeField] 
        private SharedNpcSettings sharedNpcSettings;
        
        private PerceptionPoint result;
        private Vector2 npcPosition;
        /// <summary>
        /// Shortcut to the shared settings value; the update path does not read it.
        /// </summary>
        private NPCSettings NpcSettings => sharedNpcSettings.Value;

        public override TaskStatus OnUpdate()
        {
            if (!IsSuitableTask())
            {
                return TaskStatus.Failure;
            }

            // Stored in a field because FindMaxPriority and DrawDebugInfo use it later.
            npcPosition = sharedNpcAgent.Value.GetLargestBody().Position;
            FindMaxPriority();
            SetSharedDirectionFromTargetPosition(result);

            return TaskStatus.Success;
        }
        
        private bool IsSuitableTask()
        {
            return choosedDirectionType.Value.ChoosedDirectionTypeMode == Mode;
        }
        
        private void FindMaxPriority()
        {
            // An empty list, or one whose points never beat the default, leaves result as the
            // default point, and that default is then written to destination.
            result = ArcProcessingMath.FindMaximumPriorityWithList(npcPosition, sharedInterestingPerceptionPointList.Value);
        }

        private void SetSharedDirectionFromTargetPosition(PerceptionPoint perceptionPoint)
        {
            destination.Value = perceptionPoint;
        }

        /// <summary>
        /// Draws each interesting point's arc at radius 20 around npcPosition in its priority
        /// colour. npcPosition is only set once OnUpdate has passed the mode check.
        /// </summary>
        private void DrawDebugInfo()
        {
            for (int i = 0; i < sharedInterestingPerceptionPointList.Value.Count; i++)
            {
                PerceptionPoint interestingPerceptionPoint = sharedInterestingPerceptionPointList.Value[i];
                PerceptionArc perceptionArc = interestingPerceptionPoint.PerceptionArc;
                Color color = Utils.ColorSelector.ChooseColor(sharedNpcAgent.Value.NpcPriorityLevelsSettings, interestingPerceptionPoint.Priority);
                DebugNpcVizualization.DrawArc(npcPosition, 20,
                    perceptionArc.StartAngle, perceptionArc.EndAngle, color);
            }
        }
    }
}
