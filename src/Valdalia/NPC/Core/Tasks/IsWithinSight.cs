/*
 * Runs a 2D circle overlap around the NPC's largest body and records the hits in the shared
 * perception data, which CreatePerceptionMap later reads. OnAwake allocates that data with a
 * collider buffer of the configured size. Each update reuses the buffer, stores the hit count and
 * fails when nothing was found.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Conditional")]
    public class IsWithinSight : Conditional
    {
        private const string Tag = "IsWithinSight";

        [SerializeField] private LayerMask layerMask;
        /// <summary>
        /// Capacity of the overlap buffer; hits beyond this many are not reported, because the
        /// non-allocating query writes at most the array length.
        /// </summary>
        [SerializeField] private int cachedCollidersSize;

        [SerializeField] private SharedNpcSettings sharedNpcSettings;
        [SerializeField] private SharedPerceptionData sharedPerceptionData;
        [SerializeField] private SharedNpcAgent sharedNpcAgent;

        private Collider2D[] CachedCollider2Ds => sharedPerceptionData.Value.Collider2Ds;

        private IPlayerBody NpcBody => sharedNpcAgent.Value.GetLargestBody();
        private Valdalia.Settings.NPCSettings NPCSettings => sharedNpcSettings.Value;

        public override void OnAwake()
        {
            // Replaces the shared perception data, so every task sharing this variable reads the
            // buffer allocated here.
            sharedPerceptionData.Value = new PerceptionData(cachedCollidersSize);
        }

        public override TaskStatus OnUpdate()
        {
            DoPhysicsOverlapCircleProcess(out var collisionsCount);

            if (collisionsCount == 0)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }

        private void DoPhysicsOverlapCircleProcess(out int collisionsCount)
        {
            CalculateNpcBodyParameters(out Vector2 position, out float maxSize);
            ProcessPhysicsCheck(position, maxSize, out collisionsCount);
        }

        private void CalculateNpcBodyParameters(out Vector2 position, out float maxSize)
        {
            position = NpcBody.Position;
            CalculateNpcBodyBodyBounds(out var bodyBounds);
            // The larger of the bounds' height and width serves as the base radius. For example,
            // bounds of 3 by 5 with a perception radius of 10 give an overlap radius of 15.
            maxSize = Mathf.Max(bodyBounds.Height, bodyBounds.Width);
        }
        
        private void CalculateNpcBodyBodyBounds(out BodyBounds bodyBounds)
        {
           bodyBounds = sharedNpcAgent.Value.ValdaliaPlayer.PlayerBodyBoundsCalculator.GetBounds();
        }
        
        private void ProcessPhysicsCheck(Vector2 position, float maxSize, out int collisionsCount)
        {
            // Only colliders on layerMask are found. The count is written back so readers iterate
            // just the slots filled by this query.
            collisionsCount = Physics2D.OverlapCircleNonAlloc(position, maxSize + NPCSettings.PerceptionRadius, CachedCollider2Ds, layerMask);
            sharedPerceptionData.Value.OverlapCount = collisionsCount;
        }
        
        private void DrawDebugArcs(Vector2 position, float maxSize)
        {
            DebugNpcVizualization.DrawArc(position, maxSize + NPCSettings.PerceptionRadius, 0.0f, 360.0f, NPCSettings.PerceptionRadiusColor);
            DebugNpcVizualization.DrawArc(position, NpcBody.Radius + NPCSettings.SplitPreyDistance, 0.0f, 360.0f, Color.cyan);
        }
    }
}
