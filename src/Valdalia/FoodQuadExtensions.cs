/*
 * Counts the food units inside a circle across a set of quads, giving both the total number and
 * the number that are not hidden. Both outputs are zero when the sequence is empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Valdalia
{
    public static class FoodQuadExtensions
    {
        public static void GetLocalDensityInArea(this IEnumerable<FoodQuad> foodQuads, Vector2 center, float radius, out int allPosibleFoodInArea, out int activeFoodInArea)
        {
            allPosibleFoodInArea = 0;
            activeFoodInArea = 0;

            foreach (var quad in foodQuads)
            {
                // Squared distances are compared, so no square root is taken. The edge is
                // inclusive: with radius 2, a unit exactly 2 away counts, because 4 <= 4.
                var foodCountInRadius = quad.ServerFoodUnits.Where(x => (x.Position - center).sqrMagnitude <= radius * radius).ToList();
                // The visible count is a subset of the units already inside the circle.
                var foodCountNotHidedInRadius = foodCountInRadius.Where(x => x.IsHided == false).ToList();

                allPosibleFoodInArea += foodCountInRadius.Count;
                activeFoodInArea += foodCountNotHidedInRadius.Count;
            }
        }
    }
}
