/*
 * Behavior tree action that chooses a destination from the interesting points while keeping clear
 * of danger. It runs only when the shared direction mode is BothDangerAndSafe. It then subtracts
 * every danger arc from a full circle, clips the interesting points to the arcs that remain, picks
 * the highest-priority point (the nearest one on ties) and writes it to the shared destination.
 * The two scratch lists live across ticks and are cleared at the end of each successful update,
 * because ArcProcessingMath appends to them.
 */
using System.Collections.Generic;
using Valdalia.NPC.Core.CustomSharedVariables;
using Valdalia.NPC.Core.Math;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class ChooseBothFromInterestingAndDangerPoints : Action
    {
        private const string Tag = "ChooseBothFromInterestingAndDangerPoints";
        private const ChooseDirectionTypeMode Mode = ChooseDirectionTypeMode.BothDangerAndSafe;
        
        [SerializeField] 
        private SharedChoosedDirectionType choosedDirectionType;
        [SerializeField] 
        private SharedPerceptionPointList sharedInterestingPerceptionPointList;
        [SerializeField] 
        private SharedPerceptionPointList sharedDangerPerceptionPointList;
        [SerializeField] 
        private SharedNpcAgent sharedNpcAgent;
        [SerializeField] 
        private SharedNpcSettings sharedNpcSettings;
        [SerializeField] 
        private SharedPerceptionPoint destination;

        private List<PerceptionPoint> filteredSafePoints;
        private List<PerceptionArc> availableArcs;
        private PerceptionPoint result;
        private Vector2 npcPosition;

        public override void OnAwake()
        {
            // 32 and 64 are only starting capacities; the lists grow if more arcs or points
            // appear.
            availableArcs = new List<PerceptionArc>(32);
            filteredSafePoints = new List<PerceptionPoint>(64);
        }

        public override TaskStatus OnUpdate()
        {
            // Returns Failure before anything is added to the scratch lists, so nothing needs
            // clearing on this path.
            if (!IsSuitableTask())
            {
                return TaskStatus.Failure;
            }

            // Stored in a field because FilterAndFindMaxPriority and DrawDebugInfo read it later.
            npcPosition = sharedNpcAgent.Value.GetLargestBody().Position;
            CalculateAvailableArcs();
            FilterAndFindMaxPriority();
            // If filtering leaves no point, result is the default point from FindMaxPriorityJob,
            // and that default becomes the destination.
            SetSharedDirectionFromTargetPosition(result);
            // Without this clear, the next update would append a second full circle, and more
            // filtered points, on top of this tick's entries.
            DisposeContainers();

            return TaskStatus.Success;
        }

        private bool IsSuitableTask()
        {
            return choosedDirectionType.Value.ChoosedDirectionTypeMode == Mode;
        }

        private void CalculateAvailableArcs()
        {
            ArcProcessingMath.CalculateAvailableArcs(availableArcs, sharedDangerPerceptionPointList.Value);
        }

        private void FilterAndFindMaxPriority()
        {
            ArcProcessingMath.FilterPoints(availableArcs, sharedInterestingPerceptionPointList.Value,
                ref filteredSafePoints);
            result = ArcProcessingMath.FindMaximumPriorityWithList(npcPosition, filteredSafePoints);
        }

        private void SetSharedDirectionFromTargetPosition(PerceptionPoint perceptionPoint)
        {
            destination.Value = perceptionPoint;
        }

        /// <summary>
        /// Draws at radius 20 around the NPC: the available arcs in green, then the clipped
        /// interesting arcs and the raw interesting arcs, both coloured by priority. It reads the
        /// scratch lists, so it must run before DisposeContainers.
        /// </summary>
        private void DrawDebugInfo()
        {
            for (int i = 0; i < availableArcs.Count; i++)
            {
                PerceptionArc perceptionArc = availableArcs[i];
                DebugNpcVizualization.DrawArc(npcPosition, 20,
                    perceptionArc.StartAngle, perceptionArc.EndAngle, Color.green);
            }

            for (int i = 0; i < filteredSafePoints.Count; i++)
            {
                PerceptionPoint interestingPerceptionPoint = filteredSafePoints[i];
                PerceptionArc perceptionArc = interestingPerceptionPoint.PerceptionArc;
                Color color = Utils.ColorSelector.ChooseColor(sharedNpcAgent.Value.NpcPriorityLevelsSettings, interestingPerceptionPoint.Priority);
                DebugNpcVizualization.DrawArc(npcPosition, 20,
                    perceptionArc.StartAngle, perceptionArc.EndAngle, color);
            }

            for (int i = 0; i < sharedInterestingPerceptionPointList.Value.Count; i++)
            {
                PerceptionPoint interestingPerceptionPoint = sharedInterestingPerceptionPointList.Value[i];
                PerceptionArc perceptionArc = interestingPerceptionPoint.PerceptionArc;
                Color color = Utils.ColorSelector.ChooseColor(sharedNpcAgent.Value.NpcPriorityLevelsSettings, interestingPerceptionPoint.Priority);
                DebugNpcVizualization.DrawArc(npcPosition, 20,
                    perceptionArc.StartAngle, perceptionArc.EndAngle, color);
            }
        }

        private void DisposeContainers()
        {
            // Clear keeps the allocated capacity, so the same lists are reused each tick instead
            // of being reallocated.
            availableArcs?.Clear();
            filteredSafePoints?.Clear();
        }
    }
}
