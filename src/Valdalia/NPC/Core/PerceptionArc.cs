/*
 * Describes a perception arc as start and end angles in degrees, which PerceptionPoint measures
 * clockwise from up and keeps in [0, 360), so an arc that passes through 0 has its start above its
 * end.
 */
namespace Valdalia.NPC.Core
{
    public struct PerceptionArc
    {
        public float StartAngle { get; }
        public float EndAngle { get; }
        public bool IsBoundaryProblem => StartAngle > EndAngle;

        public PerceptionArc(float startAngle, float endAngle)
        {
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public bool IsStartAngleOfThisArcContainsInOther(PerceptionArc second)
        {
            return StartAngle > second.StartAngle && StartAngle < second.EndAngle;
        }

        public bool IsEndAngleOfThisArcContainsInOther(PerceptionArc second)
        {
            return EndAngle > second.StartAngle && EndAngle < second.EndAngle;
        }

        /// <summary>
        /// For a wrapping arc from 350 to 10 the width is 360 - (350 - 10) = 20.
        /// </summary>
        public float GetAbsAngularWidth()
        {
            if (!IsBoundaryProblem)
            {
                return EndAngle - StartAngle;
            }

            return 360 - (StartAngle - EndAngle);
        }

        public override string ToString()
        {
            return $"Start angle <{StartAngle}>; End angle <{EndAngle}>";
        }
    }
}
