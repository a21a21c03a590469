/*
 * Behavior tree action that turns the zone manager's current circle into one danger perception
 * point, appends it to the shared danger list and succeeds on every update. The point's direction
 * runs from the zone centre towards the NPC's largest body. Its angle grows with how far out the
 * NPC stands relative to the zone radius. This task only appends to the list, so repeated updates
 * pile up points until something clears it.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class CreateDangerZonePerceptionPoint : Action
    {
        private const string Tag = "CreateDangerZonePerceptionPoint";
        /// <summary>
        /// The angle at a distance ratio of 1; the width grows linearly with the ratio and is
        /// capped at MaxDangerZoneAngleWidth.
        /// </summary>
        private const float EmpiricalDangerAngle = 200f;
        private const float MaxDangerZoneAngleWidth = 330f;

        [SerializeField] 
        private SharedBRZoneManagerServer sharedBRZoneManagerServer;
        [SerializeField] 
        private SharedNpcAgent sharedNpcAgent;
        [SerializeField] 
        private SharedNpcSettings sharedNpcSettings;
        [SerializeField] 
        private SharedPerceptionPointList sharedDangerPerceptionPointList;

        public override TaskStatus OnUpdate()
        {
            ObtainNpcPosition(out var npcPosition);
            ObtainDangerZoneParameters(out var currentCenter, out var currentRadius);
           
            var dangerPerceptionPoint = GetDangerPerceptionPoint(npcPosition, currentCenter, currentRadius);
            
            sharedDangerPerceptionPointList.Value.Add(dangerPerceptionPoint);
            
            return TaskStatus.Success;
        }

        private void ObtainNpcPosition(out Vector2 npcPosition)
        {
            var npcBody = sharedNpcAgent.Value.GetLargestBody();
            npcPosition = npcBody.Position;
        }

        private void ObtainDangerZoneParameters(out Vector2 currentCenter, out float currentRadius)
        {
            currentCenter = sharedBRZoneManagerServer.Value.CurrentCenter;
            currentRadius = sharedBRZoneManagerServer.Value.CurrentRadius;
        }

        /// <summary>
        /// Draws the point's arc around the NPC at the configured debug radius, in the danger zone
        /// priority's debug colour.
        /// </summary>
        private void DrawDebugDangerFromZone(Vector2 npcPosition, PerceptionPoint perceptionPoint)
        {
            float startAngle = perceptionPoint.PerceptionArc.StartAngle;
            float endAngle = perceptionPoint.PerceptionArc.EndAngle;
            DebugNpcVizualization.DrawArc(npcPosition, sharedNpcSettings.Value.DebugArcsRadius, startAngle, endAngle, 
                sharedNpcAgent.Value.NpcPriorityLevelsSettings.DangerZonePriorityInfo.DebugColor);
        }

        private PerceptionPoint GetDangerPerceptionPoint(Vector2 npcPosition, Vector2 currentCenter, float currentRadius)
        {
            int dangerZonePriority = sharedNpcAgent.Value.NpcPriorityLevelsSettings.DangerZonePriorityInfo.Priority;

            // Vector from the zone centre to the NPC. Its normalised form is the point's
            // direction, which is the zero vector when the NPC stands exactly at the centre.
            Vector2 realPosition = npcPosition - currentCenter;
            float distanceProportion = realPosition.magnitude / currentRadius;
            // With radius 100, an NPC 50 from the centre gives a ratio of 0.5 and 100 degrees. At
            // the edge the angle is 200 degrees, and from a ratio of 1.65 on it is held at 330.
            float bodyAngle = Mathf.Clamp(EmpiricalDangerAngle * distanceProportion, 0, MaxDangerZoneAngleWidth);
            // default is passed as the position; the priority comes from the settings, and the
            // direction and angle are derived from the zone.
            return new PerceptionPoint(default, dangerZonePriority, realPosition.normalized, bodyAngle);
        }
    }
}
