/*
 * Builds perception points for a circular collider as seen from the NPC's largest body.
 * GetIntersectedPerceptionPoint intersects the body circle with the collider circle and measures
 * the clockwise angle between the two crossing points. GetNonIntersectedPerceptionPoint instead
 * derives an angular width from an arcsine, with a formula chosen by isOutside. Both read the
 * collider's transform position and pass it, along with the caller's priority and direction, to
 * the PerceptionPoint constructor.
 */
using UnityEngine;

namespace Valdalia.NPC.Core.Math
{
    public static class PerceptionPointsMath
    {
       public static PerceptionPoint GetIntersectedPerceptionPoint(CircleCollider2D collider2D, NpcAgent npcAgent, float radius, float distance, Vector2 nonNormalizedDirection, int priority)
        {
            ObtainColliderParameters(collider2D, out var colliderPosition);
            ObtainNpcBodyParameters(npcAgent, out var npcPosition, out var npcRadius);
            
            // Calculated by solving of circle equations
            var unitVector = (colliderPosition - npcPosition) / distance;
            // deltaX is the distance from the body centre along unitVector to the chord joining
            // the two crossing points, and deltaY is half that chord. distance must equal the real
            // distance between the centres, since it also normalises unitVector. The circles must
            // cross; otherwise the Sqrt argument is negative and deltaY is NaN.
            var deltaX = (npcRadius * npcRadius - radius * radius + distance * distance) / (2 * distance);
            var deltaY = Mathf.Sqrt(npcRadius * npcRadius - deltaX * deltaX);

            // Body at (0,0) with radius 1 and a collider of radius 1 at (1,0), distance 1: deltaX
            // is 0.5, deltaY is about 0.866, the points are (0.5, 0.866) and (0.5, -0.866), and
            // the angle below comes out as 120.
            CalculateIntersectPoints(npcPosition, unitVector, deltaX, deltaY, out var intersectPoint1, out var intersectPoint2);
            
            var side1Vector = intersectPoint1 - npcPosition;
            var side2Vector = intersectPoint2 - npcPosition;
            // SignedAngle measures counter-clockwise in the range -180..180. Negating it and
            // adding 360 before % 360 gives the clockwise angle in [0,360): 60 becomes 300 and -60
            // becomes 60.
            var startAngle = (-Vector2.SignedAngle(side1Vector, side2Vector) + 360) % 360;
            
            return new PerceptionPoint(colliderPosition, priority, nonNormalizedDirection, startAngle);
        }

        private static void ObtainColliderParameters(CircleCollider2D collider2D, out Vector2 colliderPosition)
        {
            colliderPosition = collider2D.transform.position;
        }
        
        private static void ObtainNpcBodyParameters(NpcAgent npcAgent, out Vector2 npcPosition, out float npcRadius)
        {
            // The position and radius come from GetLargestBody alone.
            var npcBody = npcAgent.GetLargestBody();
            npcPosition = npcBody.Position;
            npcRadius = npcBody.Radius;
        }

        public static PerceptionPoint GetNonIntersectedPerceptionPoint(CircleCollider2D circleCollider2D, float colliderRadius, float npcRadius, float distance, Vector2 nonNormalizedDirection, int priority, bool isOutside)
        {
            // Return the point that its arc covers all space before out of collider or covers all space before after npcRadius
            ObtainColliderParameters(circleCollider2D, out var colliderPosition);
            
            float arcAbsAngle;
            if (isOutside)
            {
                // This is the full angle that a circle of colliderRadius spans when seen from
                // distance: radius 5 at distance 10 gives 2 * asin(0.5) = 60 degrees. A ratio
                // above 1 makes Asin return NaN.
                arcAbsAngle = 2 * (Mathf.Rad2Deg * Mathf.Asin(colliderRadius / distance));
            }
            else
            {
                // This is everything except a cone of 2 * asin(npcRadius / distance): npcRadius 1
                // at distance 2 gives 360 - 60 = 300 degrees.
                arcAbsAngle = 360 - 2 * (Mathf.Rad2Deg * Mathf.Asin(npcRadius / distance));
            }

            return new PerceptionPoint(colliderPosition, priority, nonNormalizedDirection, arcAbsAngle);
        }
        
        private static void CalculateIntersectPoints(Vector2 npcPosition, Vector2 unitVector, float deltaX, float deltaY,
            out Vector2 firstIntersectPoint, out Vector2 secondIntersectPoint)
        {
            // Moves deltaX along unitVector and deltaY along its left-hand perpendicular (-u.y,
            // u.x). The second point uses the opposite perpendicular, so the two points mirror
            // each other across the line between the centres.
            firstIntersectPoint = new Vector2(npcPosition.x + deltaX * unitVector.x - deltaY * unitVector.y,
                npcPosition.y + deltaX * unitVector.y + deltaY * unitVector.x);
            secondIntersectPoint = new Vector2(npcPosition.x + deltaX * unitVector.x + deltaY * unitVector.y,
                npcPosition.y + deltaX * unitVector.y - deltaY * unitVector.x);
        }
        
        private static void DrawIntersectionPoints(Vector2 P1, Vector2 P2)
        {
            // Marks each point with a small green circle of radius 0.2.
            DebugNpcVizualization.DrawArc(P1, 0.2f, 0, 360, Color.green);
            DebugNpcVizualization.DrawArc(P2, 0.2f, 0, 360, Color.green);
        }
    }
}
