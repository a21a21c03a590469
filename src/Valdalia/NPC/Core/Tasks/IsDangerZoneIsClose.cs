/*
 * Tests whether the NPC's largest body has moved far enough from the current BR zone centre,
 * relative to the zone radius. The centre distance is divided by the radius and compared with a
 * threshold from NPC settings. Success means the ratio reached that threshold.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using Valdalia.Settings;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Conditional")]
    public class IsDangerZoneIsClose : Conditional
    {
        private const string Tag = "IsDangerZoneIsClose";

        [SerializeField] private SharedNpcSettings sharedNpcSettings;
        [SerializeField] private SharedBRZoneManagerServer sharedBrZoneManagerServer;
        [SerializeField] private SharedNpcAgent sharedNpcAgent;
        
        /// <summary>
        /// Read from NPC settings on each check, so a changed value applies on the next tick.
        /// </summary>
        private float PercentsOfGuaranteedSafeZone => sharedNpcSettings.Value.PercentsOfGuaranteedSafeZone;

        public override TaskStatus OnUpdate()
        {
            if (!IsDangerZoneIsCloseEnough())
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }

        private bool IsDangerZoneIsCloseEnough()
        {
            // Получение позиции NPC
            ObtainNpcBodyPosition(out Vector2 npcPosition);    
        
            // Получение параметров защитной зоны
            ObtainDangerZoneParameters(out Vector2 currentCenter, out float currentRadius);
        
            return IsDangerIsCloseEnoughToNpcPosition(npcPosition, currentCenter, currentRadius);
        }
        
        // Получение позиции тела NPC
        private void ObtainNpcBodyPosition(out Vector2 npcPosition)
        {
            npcPosition = sharedNpcAgent.Value.GetLargestBody().Position;
        }
    
        // Получение текущего центра и радиуса действия защитной зоны
        private void ObtainDangerZoneParameters(out Vector2 currentCenter, out float currentRadius)
        {
            // The Vector2 cast drops the centre's z component.
            currentCenter = (Vector2)sharedBrZoneManagerServer.Value.CurrentCenter;
            currentRadius = sharedBrZoneManagerServer.Value.CurrentRadius;
        }
        
        private bool IsDangerIsCloseEnoughToNpcPosition(Vector2 npcPosition, Vector2 currentZoneCenter, float currentZoneRadius)
        {
            // The ratio is compared directly, so the setting acts as a fraction. A distance of 80
            // and a radius of 100 give 0.8, which succeeds for a threshold of 0.7 and fails for
            // 0.9. A ratio exactly equal to the threshold counts as close.
            return Vector2.Distance(npcPosition, currentZoneCenter)/currentZoneRadius >= PercentsOfGuaranteedSafeZone;
        }
        
        private void DrawDebugInfo(Vector2 currentCenter, float radius)
        {
            DebugNpcVizualization.DrawArc(currentCenter, radius, 0.0f, 360.0f, Color.yellow);
        }
    }
}
