/*
 * Estimates one body's radius by converting the player's whole mass to a radius, scaling it and
 * dividing by the body count.
 */
using UnityEngine;


namespace Valdalia
{
    public static class ValdaliaPlayerExtensions
    {
        public static float GetAverageRadiusOfPlayer(this ValdaliaPlayer valdaliaPlayer)
        {
            int bodyCount = valdaliaPlayer.PlayerBodyContainer.BodyCount;
            // With zero bodies the float division gives infinity or NaN rather than throwing an
            // exception.
            return MathfGeometry.CircleRadiusFromArea(valdaliaPlayer.PlayerData.Mass) * PlayerConstants.VisualGrowFactor / bodyCount;
        }
    }
}
