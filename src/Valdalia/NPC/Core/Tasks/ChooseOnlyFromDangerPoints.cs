/*
 * Behavior tree action that picks an escape point when only danger points count. In
 * OnlyDangerPoints mode it removes each danger arc from a full circle, aims at the middle of the
 * widest remaining arc, and writes a destination EscapeDistance units along that direction from
 * the NPC's largest body. In any other mode it fails. Its availableArcs list is reused and cleared
 * after each successful update.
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
    public class ChooseOnlyFromDangerPoints : Action
    {
        private const string Tag = "ChooseOnlyFromDangerPoints";
        /// <summary>
        /// This is both the distance from the NPC to the written destination and the radius of the
        /// debug arcs.
        /// </summary>
        private const float EscapeDistance = 20f;
        private const ChooseDirectionTypeMode Mode = ChooseDirectionTypeMode.OnlyDangerPoints;
        
        [SerializeField] 
        private SharedChoosedDirectionType choosedDirectionType;
        [SerializeField] 
        private SharedPerceptionPointList sharedDangerPerceptionPointList;
        [SerializeField] 
        private SharedNpcAgent sharedNpcAgent;
        [SerializeField] 
        private SharedPerceptionPoint destination;
        
        private List<PerceptionArc> availableArcs;

        public override void OnAwake()
        {
            availableArcs = new List<PerceptionArc>();
        }

        public override TaskStatus OnUpdate()
        {
            if (!IsSuitableTask())
            {
                return TaskStatus.Failure;
            }

            CalculateAvailableArcs();
            // If the danger arcs leave no arc at all, this yields the direction of the default
            // arc.
            ArcProcessingMath.ChooseDirectionToLargestAvailableArcs(availableArcs, out var availableArcDirection);
            SetSharedDirection(availableArcDirection);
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

        private void SetSharedDirection(Vector2 direction)
        {
            // Update shared perception point direction manually
            PerceptionPoint point = new PerceptionPoint();
            Vector2 npcPosition = sharedNpcAgent.Value.GetLargestBody().Position;
            // The direction is unit length, so an NPC at (10,10) with direction (0.707, 0.707)
            // gets a destination at about (24.14, 24.14).
            point.Position = npcPosition + direction * EscapeDistance;
            // The destination gets a default arc and priority 0; only its position comes from the
            // chosen direction.
            point.PerceptionArc = new PerceptionArc();
            point.Priority = 0;
            
            destination.Value = point;
        }

        private void DisposeContainers()
        {
            // Without this, the next CalculateAvailableArcs would append a second full circle to
            // the arcs left from this tick.
            availableArcs?.Clear();
        }

        /// <summary>
        /// Draws the available arcs in green and every danger arc in its priority colour at
        /// EscapeDistance around the NPC. It must run before DisposeContainers empties
        /// availableArcs.
        /// </summary>
        private void DrawDebugInfo()
        {
            Vector2 npcPosition = sharedNpcAgent.Value.GetLargestBody().Position;
            
            for (int i = 0; i < availableArcs.Count; i++)
            {
                PerceptionArc perceptionArc = availableArcs[i];
                DebugNpcVizualization.DrawArc(npcPosition, EscapeDistance,
                    perceptionArc.StartAngle, perceptionArc.EndAngle, Color.green);
            }
            for (int i = 0; i < sharedDangerPerceptionPointList.Value.Count; i++)
            {
                PerceptionPoint point = sharedDangerPerceptionPointList.Value[i];
                PerceptionArc perceptionArc = point.PerceptionArc;
                Color color = Utils.ColorSelector.ChooseColor(sharedNpcAgent.Value.NpcPriorityLevelsSettings, point.Priority);
                DebugNpcVizualization.DrawArc(npcPosition, EscapeDistance,
                    perceptionArc.StartAngle, perceptionArc.EndAngle, color);
            }
        }
    }
}
