/*
 * Size and overlap tests between two bodies, using a 1.1 radius ratio to decide when one body is
 * big enough to eat another.
 */
using UnityEngine;


namespace Valdalia
{
    public class BodyIntersection
    {
        private static float sizeDifferentToEat = 1.1f;

        /// <summary>
        /// True when the second body's center lies strictly inside the first body's circle, and
        /// only the first radius counts. Squared lengths avoid a square root: radius 2 and distance
        /// 1.5 give 4 &gt; 2.25.
        /// </summary>
        public static bool IsFirstBodyIntersectSecond(IBody firstBody, IBody secondBody)
        {
            Vector2 distance = secondBody.Position - firstBody.Position;
            return firstBody.Radius * firstBody.Radius > distance.sqrMagnitude;
        }

        public static bool IsFirstBodyLargerAndIntersectSecond(IBody firstBody, IBody secondBody)
        {
            return IsFirstBodyLargerSecond(firstBody, secondBody) && IsFirstBodyIntersectSecond(firstBody, secondBody);
        }

        /// <summary>
        /// A radius of 12 against 10 passes, since 12 &gt; 11.
        /// </summary>
        public static bool IsFirstBodyLargerSecond(IBody firstBody, IBody secondBody)
        {
            return firstBody.Radius > secondBody.Radius * sizeDifferentToEat;
        }

        /// <summary>
        /// True exactly when neither body passes IsFirstBodyLargerSecond against the other.
        /// </summary>
        public static bool IsBodiesAlmostEquals(IBody firstBody, IBody secondBody)
        {
            return firstBody.Radius <= secondBody.Radius * sizeDifferentToEat &&
                   secondBody.Radius <= firstBody.Radius * sizeDifferentToEat;
        }
    }
}
