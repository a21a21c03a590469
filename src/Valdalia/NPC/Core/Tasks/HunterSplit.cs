/*
 * With roughly even odds on each tick, splits the NPC's player bodies in two toward the shared
 * perception point, using the split force factor from player settings. The task reports Success
 * whether or not a split happened.
 */
using Valdalia.NPC.Core.CustomSharedVariables;
using Valdalia.Settings;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Valdalia.NPC.Core.Tasks
{
    [TaskCategory("Valdalia.Action")]
    public class HunterSplit : Action
    {
        private const float RandomTreshold = 0.5f;

        [SerializeField] private SharedBodySplitterServer sharedBodySplitterServer;
        [SerializeField] private SharedNpcAgent sharedNpcAgent;
        [SerializeField] private SharedPlayerSettings sharedPlayerSettings;
        [SerializeField] private SharedPerceptionPoint sharedPerception;
        
        private BodySplitterServer bodySplitterServer => sharedBodySplitterServer.Value;
        private PlayerSettings playerSettings => sharedPlayerSettings.Value;
        
        public override TaskStatus OnUpdate()
        {
            Split();
            return TaskStatus.Success;
        }

        private void Split()
        {
            if (!RandomValidate())
            {
                return;
            }

            var player = sharedNpcAgent.Value.ValdaliaPlayer;
            // The direction runs from the largest body to the perception point and is normalized;
            // if the two positions coincide, Unity returns a zero vector.
            var splitDirection = (sharedPerception.Value.Position - sharedNpcAgent.Value.GetLargestBody().Position).normalized;
            
            bodySplitterServer.BodiesBinaryFission(player, splitDirection, playerSettings.body.SplitForceFactor);

        }
        
        private bool RandomValidate()
        {
            // Random.Range(0f, 1f) draws from [0, 1], so values below 0.5 pass on about half of
            // the ticks.
            if (Random.Range(0f, 1f) < RandomTreshold)
            {
                return true;
            }

            return false;
        }
    }
}
