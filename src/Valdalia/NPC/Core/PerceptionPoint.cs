/*
 * Builds a scored perception target whose arc is centred on the given direction and spans the
 * given angle, with every angle normalized to [0, 360).
 */
using UnityEngine;

namespace Valdalia.NPC.Core
{
    public struct PerceptionPoint
    {
        public Vector2 Position { get; set; }
        public int Priority { get; set; }
        public PerceptionArc PerceptionArc { get; set; }

        public PerceptionPoint(Vector2 position, int priority, Vector2 direction, float angle)
        {
            Position = position;
            Priority = priority;
            PerceptionArc = new PerceptionArc();

            // Negating SignedAngle gives degrees clockwise from up: direction (1, 0) yields 90, so
            // a 60-degree span becomes 60 to 120.
            float directionAngle = -Vector2.SignedAngle(Vector2.up, direction);
            ClamAngle(ref directionAngle);
            float startAngle = directionAngle - angle / 2;
            float endAngle = directionAngle + angle / 2;

            ClamAngle(ref startAngle);
            ClamAngle(ref endAngle);

            PerceptionArc = new PerceptionArc(startAngle, endAngle);
        }

        public override string ToString()
        {
            return $"Priority <{Priority}> Position <{Position}>";
        }

        /// <summary>
        /// Maps any value from -360 up to below 720 into [0, 360); for example, -30 becomes 330.
        /// </summary>
        private void ClamAngle(ref float angle)
        {
            angle = (angle + 360) % 360;
        }
    }
    
}
