/*
 * Computes camera zoom that keeps player bodies in view. UpdateData takes the largest body Size
 * plus an additive zoom. GetLerpedZoom combines that value with the bodies' bounds and the screen
 * aspect to find a needed half-size, updates the caller's target zoom, and eases the current size
 * toward that target each frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia.Utility
{
    public static class VisibleAreaMath
    {
        public static void UpdateData(IList<IPlayerBody> targets, float additiveZoom, out float currentBoundsZoom)
        {
            // An empty list yields just additiveZoom.
            currentBoundsZoom = 0;
            for (int i = 0; i < targets.Count; i++)
            {
                var target = targets[i];
                if (currentBoundsZoom < target.Size)
                {
                    currentBoundsZoom = target.Size;
                }
            }

            currentBoundsZoom += additiveZoom;
        }

        public static float GetLerpedZoom(float currentBoundsZoom, float currentLerpSize, float aspect, float borderInUnits, ref float targetZoom, BodyBounds bounds, GameCameraSettings cameraSettings, float deltaTime)
        {
            var neededRectSize = currentBoundsZoom > bounds.Height ? currentBoundsZoom : bounds.Height;
            var aspectSize = bounds.Width / aspect;
            neededRectSize = neededRectSize > aspectSize ? neededRectSize : aspectSize;
            // Example: bounds 10 by 8, aspect 2, bounds zoom 6 and border 1; width over aspect
            // gives 5, so height 8 wins, halving gives 4, and the border makes 5.
            neededRectSize = neededRectSize * .5f + borderInUnits;

            // The target is the needed size floored at StartZoom; it changes only on a jump bigger
            // than ZoomStep, which stops jitter from tiny size changes.
            neededRectSize = neededRectSize > cameraSettings.StartZoom ? neededRectSize : cameraSettings.StartZoom;
            if (Mathf.Abs(targetZoom - neededRectSize) > cameraSettings.ZoomStep)
            {
                targetZoom = neededRectSize;
            }

            // Growing uses ZoomSpeedUp and shrinking uses ZoomSpeedDown; Mathf.Lerp clamps t times
            // deltaTime to 1, so a large enough frame time snaps straight to the target.
            var t = currentLerpSize < targetZoom ? cameraSettings.ZoomSpeedUp : cameraSettings.ZoomSpeedDown;
            return Mathf.Lerp(currentLerpSize, targetZoom, t * deltaTime);
        }
    }
}
