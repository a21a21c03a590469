/*
 * Angle arithmetic for NPC perception arcs. CalculateAvailableArcs starts from a full 0..360
 * circle and carves each danger point's arc out of it, removing, trimming or splitting list
 * entries in place. ChooseDirectionToLargestAvailableArcs then turns the widest remaining arc into
 * a unit direction, and FilterPoints and FindMaximumPriorityWithList run the filtering and
 * priority jobs on the caller's lists. The caller owns availableArcs and must clear it between
 * runs, because each run appends a new full circle.
 */
using System.Collections.Generic;
using Valdalia.NPC.Core.Jobs;
using UnityEngine;

namespace Valdalia.NPC.Core.Math
{
    public static class ArcProcessingMath
    {
        public static void CalculateAvailableArcs(List<PerceptionArc> availableArcs,List<PerceptionPoint> dangerPoints)
        {
            availableArcs.Add(new PerceptionArc(0f, 360f));

            for (int i = 0; i < dangerPoints.Count; i++)
            {
                PerceptionPoint dangerPoint = dangerPoints[i];
                PerceptionArc dangerArc = dangerPoint.PerceptionArc;

                for (int j = 0; j < availableArcs.Count; j++)
                {
                    PerceptionArc availableArc = availableArcs[j];

                    GetBoundaryInfo(dangerArc, availableArc, out var isDangerStartInAvailableArc, out var isDangerEndInAvailableArc, out var isBoundaryProblem);
                    // When both ends of an available arc lie inside the danger arc, the danger
                    // covers it and it is removed; j is stepped back so the entry that slides into
                    // slot j is not skipped.
                    if (availableArc.IsStartAngleOfThisArcContainsInOther(dangerArc) && availableArc.IsEndAngleOfThisArcContainsInOther(dangerArc))
                    {
                        availableArcs.RemoveAt(j);
                        j--;
                        continue;
                    }
                    ProcessArc(isDangerStartInAvailableArc, isDangerEndInAvailableArc, isBoundaryProblem, j, availableArc, dangerArc, availableArcs);
                }
            }
        }

        private static void GetBoundaryInfo(PerceptionArc dangerArc, PerceptionArc availableArc,
            out bool isDangerStartInAvailableArc, out bool isDangerEndInAvailableArc, out bool isBoundaryProblem)
        {
            isDangerStartInAvailableArc = dangerArc.IsStartAngleOfThisArcContainsInOther(availableArc);
            isDangerEndInAvailableArc = dangerArc.IsEndAngleOfThisArcContainsInOther(availableArc);
            isBoundaryProblem = dangerArc.IsBoundaryProblem;
        }

        private static void ProcessArc(bool isDangerStartInAvailableArc, bool isDangerEndInAvailableArc, bool isBoundaryProblem,
            int index, PerceptionArc tempAvailableArc, PerceptionArc tempDangerArc, List<PerceptionArc> availableArcs)
        {
            if (isDangerStartInAvailableArc && isDangerEndInAvailableArc)
            {
                if (!isBoundaryProblem)
                {
                    // Split case: available 0..360 with danger 90..150 leaves 0..90 in this slot,
                    // then the Insert below puts 150..360 at the same index and pushes 0..90 to
                    // index + 1.
                    availableArcs[index] = new PerceptionArc(tempAvailableArc.StartAngle, tempDangerArc.StartAngle);

                    PerceptionArc rightHalfAvailableArc = new PerceptionArc(tempDangerArc.EndAngle, tempAvailableArc.EndAngle);
                    availableArcs.Insert(index, rightHalfAvailableArc);
                    return;
                }

                // When the danger arc reports IsBoundaryProblem, the entry becomes the arc from
                // the danger end round to the danger start, and no split is made.
                availableArcs[index] = new PerceptionArc(tempDangerArc.EndAngle, tempDangerArc.StartAngle);
                return;
            }

            if (isDangerStartInAvailableArc)
            {
                // Only the danger start is inside, so the available arc keeps its start and now
                // ends where the danger begins: 0..200 against danger 150..250 gives 0..150.
                availableArcs[index] = new PerceptionArc(tempAvailableArc.StartAngle, tempDangerArc.StartAngle);
                return;
            }

            if (isDangerEndInAvailableArc)
            {
                // Only the danger end is inside, so the available arc now begins where the danger
                // ends: 100..300 against danger 50..150 gives 150..300. With neither end inside,
                // the entry is left unchanged.
                availableArcs[index] = new PerceptionArc(tempDangerArc.EndAngle, tempAvailableArc.EndAngle);
            }
        }

        public static void ChooseDirectionToLargestAvailableArcs(List<PerceptionArc> availableArcs, out Vector2 direction)
        {
            FindMaxAvailableArc(availableArcs, out var prioritizedPerceptionArc);

            float availableAbsAngle = prioritizedPerceptionArc.GetAbsAngularWidth();
            // Takes the middle of the widest arc and turns Vector2.up clockwise by that angle: arc
            // 0..90 gives 45 degrees, and Quaternion.Euler(0, 0, -45) turns Vector2.up into about
            // (0.707, 0.707), a unit vector.
            float availableAngle = prioritizedPerceptionArc.StartAngle + availableAbsAngle / 2;
            direction = Quaternion.Euler(0, 0, -availableAngle) * Vector2.up;
        }

        public static void FilterPoints(List<PerceptionArc> nativeAvailableArcs, List<PerceptionPoint> safePoints, ref List<PerceptionPoint> filteredSafePoints)
        {
            // filteredSafePoints is appended to and never reassigned, even though it is passed by
            // ref.
            FilterPointsJob job = new FilterPointsJob(safePoints, nativeAvailableArcs, filteredSafePoints);
            job.Execute();
        }

        public static PerceptionPoint FindMaximumPriorityWithList(Vector2 npcPosition, List<PerceptionPoint> filteredSafePoints)
        {
            FindMaxPriorityJob job = new FindMaxPriorityJob(filteredSafePoints, npcPosition);
            job.Execute();
            
            return job.Result;
        }

        private static void FindMaxAvailableArc(List<PerceptionArc> availableArcs, out PerceptionArc prioritizedPerceptionArc)
        {
            // The default arc's width is the starting threshold. Because the test is a strict <,
            // the earliest of several equally wide arcs wins, and an empty list returns the
            // default arc.
            prioritizedPerceptionArc = default;
            float maxAbsAngle = prioritizedPerceptionArc.GetAbsAngularWidth();

            for (int i = 0; i < availableArcs.Count; i++)
            {
                PerceptionArc tempPerceptionArc = availableArcs[i];
                float tempAbsAngle = tempPerceptionArc.GetAbsAngularWidth();

                if (maxAbsAngle < tempAbsAngle)
                {
                    prioritizedPerceptionArc = tempPerceptionArc;
                    maxAbsAngle = tempAbsAngle;
                }
            }
        }
    }
}
