/*
 * Body whose stored size is the requested size times PlayerConstants.VisualGrowFactor. Setup must
 * run first, because the factor is 0 until then.
 */
using UnityEngine;

namespace Valdalia
{
    public class ScaledBody : Body
    {
        private float visualGrowFactor;


        public void Setup()
        {
            visualGrowFactor = PlayerConstants.VisualGrowFactor;
        }

        public override void SetSize(float size)
        {
            size *= visualGrowFactor;
            base.SetSize(size);
        }

        public override void ChangeSizeArea(float deltaArea)
        {
            // Dividing by the factor gives the unscaled radius. Example: factor 2 and Radius 3
            // give a radius of 1.5.
            var area = MathfGeometry.CircleAreaFromRadius(Radius / visualGrowFactor);
            SetSizeArea(area + deltaArea);
        }
    }
}
