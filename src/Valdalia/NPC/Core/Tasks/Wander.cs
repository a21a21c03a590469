/*
 * When the shared mode is Wander, sets the shared perception point to a spot on the circle of
 * perception radius around the current BR zone centre, on the NPC's side of that centre. In any
 * other mode the task fails and leaves the point unchanged.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class Wander : Action
    {
        private const string Tag = "Wander";
        private const ChooseDirectionTypeMode Mode = ChooseDirectionTypeMode.Wander;

        [SerializeField] private SharedChoosedDirectionType choosedDirectionType;
        [SerializeField] private SharedBRZoneManagerServer sharedBRZoneManagerServer;
        [SerializeField] private SharedNpcAgent sharedNpcAgent;
        [SerializeField] private SharedPerceptionPoint sharedPerceptionPoint;

        public override TaskStatus OnUpdate()
        {
            if (!IsSuitableTask())
            {
                return TaskStatus.Failure;
            }

            DoWander();

            return TaskStatus.Success;
        }

        private bool IsSuitableTask()
        {
            return choosedDirectionType.Value.ChoosedDirectionTypeMode == Mode;
        }

        private void DoWander()
        {
            var point = new PerceptionPoint();
            var zoneCenter = (Vector2)sharedBRZoneManagerServer.Value.CurrentCenter;
            var position = sharedNpcAgent.Value.GetLargestBody().Position;

            // NOTE: возможен баг в данном случае из-за задержки информации от сервера и того что одна и та же точка перемещения берется до достижения позиции
            point.Position = zoneCenter + (position - zoneCenter).normalized * sharedNpcAgent.Value.NpcSettings.PerceptionRadius;
            
            sharedPerceptionPoint.Value = point;
        }
    }
}
