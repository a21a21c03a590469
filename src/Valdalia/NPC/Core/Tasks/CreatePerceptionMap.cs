/*
 * Turns the colliders found by the latest perception overlap into perception points and sorts them
 * into a safe list and a danger list shared with the rest of the behavior tree. OnUpdate reads the
 * overlap count and the collider buffer that IsWithinSight stores in the shared perception data.
 * It uses the NPC's largest body as the reference circle and builds one point per circle collider.
 * Each point's radius is widened for danger bushes and traps, and one of three geometry cases is
 * chosen from the distance to the collider. Positive-priority points outside the current BR zone
 * are dropped, negative ones are always kept, and points are appended without clearing the lists
 * here.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using Valdalia.NPC.Core.Math;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Zenject;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class CreatePerceptionMap : Action
    {
        private const string Tag = "CreatePerceptionMap";

        [SerializeField] private SharedPerceptionData sharedPerceptionData;
        [SerializeField] private SharedNpcAgent sharedNpcAgent;
        [SerializeField] private SharedNpcSettings sharedNpcSettings;
        [SerializeField] private SharedPerceptionPointList sharedSafePerceptionPointList;
        [SerializeField] private SharedPerceptionPointList sharedDangerPerceptionPointList;
        [SerializeField] private SharedBRZoneManagerServer sharedBRZoneManagerServer;

        //NOTE: уже не особо нужно, можно было брать из приоритетов
        private int DangerBushPriority => sharedNpcAgent.Value.NpcPriorityLevelsSettings.DangerBushPriorityInfo.Priority;
        /// <summary>
        /// These priority values are read through the agent's priority settings on every access.
        /// </summary>
        private int TrapPriority => sharedNpcAgent.Value.NpcPriorityLevelsSettings.TrapPriorityInfo.Priority;

        /// <summary>
        /// Returns Failure when no map was built (no body or zero overlaps) and Success otherwise.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            CreatePerceptionMapFromOverlapData(out bool isMapCreated);
    
            if (!isMapCreated)
            {
                return TaskStatus.Failure;
            }
    
            return TaskStatus.Success;
        }

        private void CreatePerceptionMapFromOverlapData(out bool isMapCreated)
        {
            int overlapCount = sharedPerceptionData.Value.OverlapCount;

            var body = sharedNpcAgent.Value.GetLargestBody();

            // A missing largest body or an overlap count of zero leaves nothing to build, so both
            // lists are left untouched.
            if (!body.IsNull() && overlapCount != 0)
            {
                CalculateParametersForMapCreation(body, out var colliders, out var npcAgent, out var npcPosition, out var npcRadius);
                CreatePerceptionPointFromEveryCollider(overlapCount, colliders, npcAgent, npcPosition, npcRadius);
                isMapCreated = true;
            }
            else
            {
                isMapCreated = false;
            }
        }

        private void CreatePerceptionPointFromEveryCollider(int overlapCount, Collider2D[] colliders, NpcAgent npcAgent, Vector2 npcPosition, float npcRadius)
        {
            // Only the first overlapCount slots of the reused buffer were written by the latest
            // overlap, so the loop stops there.
            for (int i = 0; i < overlapCount; i++)
            {
                // Only CircleCollider2D entries become points; any other collider type is logged
                // and skipped, and the loop goes on with the next one.
                if (colliders[i] is CircleCollider2D collider2D)
                {
                    CreatePerceptionPointFromCollider(npcAgent, collider2D, npcPosition, npcRadius);
                }
                else
                {
                    Debug.LogError($"{Tag}: collider[<{i}>] with name <{colliders[i].name}> has no circleCollider2D");
                }
            }
        }

        private void CalculateParametersForMapCreation(IPlayerBody playerBody, out Collider2D[] colliders, out NpcAgent npcAgent, out Vector2 npcPosition, out float npcRadius)
        {
            colliders = sharedPerceptionData.Value.Collider2Ds;
            npcAgent = sharedNpcAgent.Value;
            npcPosition = playerBody.Position;
            npcRadius = playerBody.Radius;
        }
        
        private void CreatePerceptionPointFromCollider(NpcAgent npcAgent, CircleCollider2D collider2D, Vector2 npcPosition, float npcRadius)
        {
            PerceptionPoint perceptionPoint = new PerceptionPoint();
            
            ObtainCurrentBRZoneParameters(out Vector3 zoneCenter, out float zoneRadius);
            
            // This is the offset from the NPC body centre to the collider centre, and its length
            // is the centre distance used to pick the case below.
            Vector2 closestPointToNpc = (Vector2)collider2D.transform.position - npcPosition;
    
            float endRadius = CalculateRadiusBasedOnPriority(collider2D, npcRadius, out int priority);
            float magnitude = closestPointToNpc.magnitude;
            
            // Case choice, with npcRadius 1 and endRadius 3: a distance of 4, or any positive
            // priority, takes the outside branch. A distance of 2.5 is below 3 and above |1 - 3| =
            // 2, so it takes the intersected branch. A distance of 1.5 is not above 2, so it falls
            // to the inside branch with isOutside false.
            if (magnitude >= endRadius || priority > 0)
            {
                perceptionPoint = PerceptionPointsMath.GetNonIntersectedPerceptionPoint(collider2D,
                    endRadius, npcRadius, magnitude, closestPointToNpc, priority, isOutside: true);
            }
            else if (magnitude < endRadius && magnitude > Mathf.Abs(npcRadius - endRadius))
            {
                perceptionPoint = PerceptionPointsMath.GetIntersectedPerceptionPoint(collider2D, npcAgent, endRadius,
                    magnitude, closestPointToNpc, priority);
            }
            else
            {
                perceptionPoint = PerceptionPointsMath.GetNonIntersectedPerceptionPoint(collider2D,
                    endRadius, npcRadius, magnitude, closestPointToNpc, priority, isOutside: false);
            }
            
            AddPerceptionPoint(perceptionPoint, zoneCenter, zoneRadius);
        }

        private float CalculateRadiusBasedOnPriority(CircleCollider2D collider2D, float npcRadius, out int priority)
        {
            // Priority comes from the collider's IPriorityProvider, evaluated for this NPC agent,
            // and the base radius is the collider's own radius.
            priority = collider2D.GetComponent<IPriorityProvider>().GetPriority(sharedNpcAgent.Value);
        
            float endRadius = collider2D.radius;

            //NOTE: увеличение radius в случае если объект опасный
            if (priority == DangerBushPriority || priority == TrapPriority)
            {
                // For danger bushes and traps the radius grows by the NPC radius plus the detour
                // distance. For example, radius 2, NPC radius 1 and detour 0.5 give 3.5, so the
                // hazard is treated as wider.
                endRadius += npcRadius + sharedNpcSettings.Value.SafeDetourDistance;
            }

            return endRadius;
        }

        private void ObtainCurrentBRZoneParameters(out Vector3 zoneCenter, out float zoneRadius)
        {
            zoneCenter = sharedBRZoneManagerServer.Value.CurrentCenter;
            zoneRadius = sharedBRZoneManagerServer.Value.CurrentRadius;
        }

        /// <summary>
        /// Positive priority goes to the safe list only inside the current zone, negative goes to
        /// the danger list, and zero priority is not stored at all.
        /// </summary>
        private void AddPerceptionPoint(PerceptionPoint perceptionPoint, Vector3 zoneCenter, float zoneRadius)
        {
            if (perceptionPoint.Priority > 0)
            {
                // Squared distances avoid a square root: with zone centre (0,0), radius 10 and a
                // point at (6,9), 36 + 81 = 117 > 100, so the point is dropped.
                if ((perceptionPoint.Position - zoneCenter.ToVector2()).sqrMagnitude > zoneRadius * zoneRadius)
                {
                    return;
                }
                
                sharedSafePerceptionPointList.Value.Add(perceptionPoint);
            }
            else if (perceptionPoint.Priority < 0)
            {
                sharedDangerPerceptionPointList.Value.Add(perceptionPoint);
            }
        }

        private void DrawObjectRadius(CircleCollider2D collider2D, float radius)
        {
            DebugNpcVizualization.DrawArc(collider2D.transform.position, radius, 0f, 360f, Color.white);
        }
    }
}
