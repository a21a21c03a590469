/*
 * Picks the perception point with the highest priority from a list, breaking ties by the smaller
 * squared distance to the NPC position. The running best starts as the default point, so a
 * candidate is chosen only if it beats that default's priority, or matches it while lying closer
 * than the default's position. With an empty list, or when no candidate does this, Result stays
 * the default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia.NPC.Core.Jobs
{
    public struct FindMaxPriorityJob
    {
        private readonly List<PerceptionPoint> perceptionPointsList;
        private readonly Vector2 npcPosition;
        private PerceptionPoint resultPoint;

        public FindMaxPriorityJob(List<PerceptionPoint> perceptionPoints, Vector2 npcPosition)
        {
            perceptionPointsList = perceptionPoints;
            this.npcPosition = npcPosition;
            resultPoint = default;
        }

        public PerceptionPoint Result => resultPoint;

        public void Execute()
        {
            for (int i = 0; i < perceptionPointsList.Count; i++)
            {
                PerceptionPoint perceptionArc = perceptionPointsList[i];

                bool distanceIsLess = (perceptionArc.Position - npcPosition).sqrMagnitude < (resultPoint.Position - npcPosition).sqrMagnitude;
                
                // A higher priority always wins. Between equal priorities the nearer point wins:
                // with A at priority 2 and distance 5 and B at priority 2 and distance 3, B
                // replaces A, and a later C at priority 3 replaces B whatever its distance.
                if (perceptionArc.Priority > resultPoint.Priority || (distanceIsLess && perceptionArc.Priority >= resultPoint.Priority))
                {
                    resultPoint = perceptionArc;
                }
            }
        }
    }
}
