/*
 * Clips each safe perception point's arc to the first available arc it overlaps and appends the
 * result to a list the caller supplies. Execute walks the safe points in order and, for each one,
 * scans the available arcs until one holds the point's start angle, its end angle or both;
 * GetBoundaryInfo supplies those two flags. A point is added at most once, and a point whose arc
 * has neither endpoint strictly inside any available arc is not added.
 */
using System.Collections.Generic;

namespace Valdalia.NPC.Core.Jobs
{
    public struct FilterPointsJob
    {
        private List<PerceptionPoint> safePoints;
        private List<PerceptionArc> availableArcs;
        private List<PerceptionPoint> resultPoints;
        /// <summary>
        /// This is the list passed to the constructor; Execute only appends to it, so any entries
        /// already in it stay.
        /// </summary>
        public List<PerceptionPoint> ResultPoints => resultPoints;

        public FilterPointsJob(List<PerceptionPoint> safePoints, List<PerceptionArc> availableArcs, List<PerceptionPoint> resultPoints)
        {
            this.safePoints = safePoints;
            this.availableArcs = availableArcs;
            this.resultPoints = resultPoints;
        }

        public void Execute()
        {
            for (int i = 0; i < safePoints.Count; i++)
            {
                PerceptionPoint safePoint = safePoints[i];
                
                for (int j = 0; j < availableArcs.Count; j++)
                {
                    PerceptionArc availableArc = availableArcs[j];
                    PerceptionArc interestArc = safePoint.PerceptionArc;
                    
                    GetBoundaryInfo(interestArc, availableArc, out var isInterestStartInAvailableArc, out var isInterestEndInAvailableArc);
                    
                    if (isInterestStartInAvailableArc && isInterestEndInAvailableArc)
                    {
                        // Interest arc lies fully inside the available arc - added unchanged
                        resultPoints.Add(safePoint);
                        break;
                    }
                    
                    // Processing intersection cases
                    if (isInterestStartInAvailableArc)
                    {
                        // Only the start lies inside, so the arc is cut off at the available arc's
                        // end: interest 30..90 against available 0..60 becomes 30..60.
                        safePoint.PerceptionArc = new PerceptionArc(interestArc.StartAngle, availableArc.EndAngle);
                        resultPoints.Add(safePoint);
                        break;
                    }

                    if (isInterestEndInAvailableArc)
                    {
                        // Only the end lies inside, so the arc now begins at the available arc's
                        // start: interest 30..90 against available 50..120 becomes 50..90.
                        safePoint.PerceptionArc = new PerceptionArc(availableArc.StartAngle, interestArc.EndAngle);
                        resultPoints.Add(safePoint);
                        break;
                    }
                }
            }
        }

        private void GetBoundaryInfo(PerceptionArc arcOfInterest, PerceptionArc availableArc, 
            out bool isInterestStartInAvailableArc, out bool isInterestEndInAvailableArc)
        {
            // The comparisons are strict, so an endpoint equal to either bound counts as outside:
            // a start of 0 against available 0..60 gives false.
            isInterestStartInAvailableArc = arcOfInterest.StartAngle > availableArc.StartAngle &&
                                            arcOfInterest.StartAngle < availableArc.EndAngle;
            isInterestEndInAvailableArc = arcOfInterest.EndAngle > availableArc.StartAngle && 
                                          arcOfInterest.EndAngle < availableArc.EndAngle;
        }
    }
}
