/*
 * Steers all of a player's bodies toward one target point by adding a velocity delta to each body.
 * With one body the target is just ahead of it. With several it is the centre of their combined
 * bounds, pushed forward when the player gives a direction. When the direction is zero, bodies
 * close to the centre are pulled in more gently through an easing curve. closedRadiusSqr is set
 * and read within a single UpdatePosition call.
 */
using System.Collections.Generic;
using Valdalia.Utility.Easing;
using UnityEngine;

namespace Valdalia
{
    public class BodyMoverBase
    {
        private const float EpsilonMoveForce = 0.01f;

        private float closedRadiusSqr = 0f;

        private readonly EasingFunction.Function magnetFunction;

        protected PlayerSettings.Move moveSettings;

        public BodyMoverBase(PlayerSettings playerSettings)
        {
            moveSettings = playerSettings.move;
            magnetFunction = EasingFunction.GetEasingFunction(playerSettings.move.MagnetFunctionType);
        }

        public void UpdatePosition(ValdaliaPlayer player, Vector2 direction)
        {
            var currentBodies = player.PlayerBodyContainer;
            if (currentBodies == null || currentBodies.Bodies.Count < 1)
            {
                return;
            }

            var targetPoint = GetTargetPoint(currentBodies.Bodies, direction);
            // Force grows with the speed effect and the input length. For example, default force
            // 5, speed effect 0.2 and a unit direction give 5 × 1.2 = 6. A near-zero result, as
            // for a zero direction, falls back to the default force so idle bodies can still be
            // drawn together.
            var forceToAdd = (moveSettings.DefaultMoveForce * player.PlayerEffects.SpeedEffect +
                                moveSettings.DefaultMoveForce) * direction.magnitude;
            if (forceToAdd <= EpsilonMoveForce)
            {
                forceToAdd = moveSettings.DefaultMoveForce;                
            }

            if (direction == Vector2.zero)
            {
                closedRadiusSqr = GetClosedRadiusSqr(currentBodies.Bodies);
            }

            foreach (var body in currentBodies.Bodies)
            {
                // A single idle body gets no push at all. This returns before the reset at the
                // end, so closedRadiusSqr keeps its value, and the next idle call recomputes it
                // before use.
                if (direction == Vector2.zero && currentBodies.Bodies.Count == 1)
                {
                    return;
                }
                
                var targetDirection = (targetPoint - body.Position).normalized;
                // Each body's delta is scaled by its mass raised to MoveMassRatioPow.
                var velocityVector = targetDirection * forceToAdd * Mathf.Pow(body.MassValue, moveSettings.MoveMassRatioPow);
                
                if (currentBodies.Bodies.Count == 1)
                {
                    body.PhysicalBody.AddVelocityDelta(velocityVector);
                    return;
                }
                
                // In the idle multi-body case, a body whose squared distance to the centre is
                // under closedRadiusSqr gets a blend from MagnetForceMinimal toward the scaled
                // velocity, chosen by the eased ratio of squared distances. For example, squared
                // distance 1 against 4 feeds 0.25 to the curve. Bodies further out get the full
                // velocity.
                if (direction == Vector2.zero)
                {
                    var bodySqrDistance = (targetPoint - body.Position).sqrMagnitude;
                    if (bodySqrDistance < closedRadiusSqr)
                    {
                        body.PhysicalBody.AddVelocityDelta(Vector2.Lerp(moveSettings.MagnetForceMinimal * targetDirection,
                            velocityVector * moveSettings.MagnetForceRatio,
                            magnetFunction.Invoke(0f, 1f, RelativeClamp01(bodySqrDistance, closedRadiusSqr))));
                    }
                    else
                    {
                        body.PhysicalBody.AddVelocityDelta(velocityVector);
                    }
                    continue;
                }
                
                body.PhysicalBody.AddVelocityDelta(velocityVector);
            }
            
            closedRadiusSqr = 0f;
        }

        /// <summary>
        /// Sums the squared sizes of all bodies, so sizes 1 and 2 give 5. The result is compared
        /// with squared distances and is never square-rooted.
        /// </summary>
        private static float GetClosedRadiusSqr(IList<IPlayerBody> playersBodies)
        {
            var meanRadius = 0f;
            
            foreach (var body in playersBodies)
            {
                meanRadius += body.Size * body.Size;
            }

            return meanRadius;
        }

        /// <summary>
        /// With several bodies, a moving player's target sits ahead of the bounds centre by half
        /// the larger bounds side times MagnetFocus, along the direction. For example, a 4 × 2
        /// bounds and focus 0.5 put it 1 unit ahead for a unit direction.
        /// </summary>
        private Vector2 GetTargetPoint(IList<IPlayerBody> playersBodies, Vector2 direction)
        {
            if (playersBodies.Count == 1)
            {
                return playersBodies[0].Position + direction;
            }

            var bounds = UpdateBodyBounds(playersBodies);

            var mean = bounds.Center;
            
            if (direction != Vector2.zero)
            {
                var offset = GetBoundsRadius(bounds) * moveSettings.MagnetFocus;
                mean += direction * offset;
            }

            return mean;
        }

        private static float GetBoundsRadius(BodyBounds bounds)
        {
            return (bounds.Height > bounds.Width ? bounds.Height : bounds.Width) * 0.5f;
        }

        /// <summary>
        /// Builds fresh bounds on every call instead of reading the player's
        /// PlayerBodyBoundsCalculator cache.
        /// </summary>
        private static BodyBounds UpdateBodyBounds(IEnumerable<IPlayerBody> playersBodies)
        {
            var bounds = new BodyBounds();

            foreach (var body in playersBodies)
            {
                bounds.Encapsulate(body);
            }

            return bounds;
        }

        /// <summary>
        /// Gives value as a fraction of maxValue, clamped to 0..1. It is reached only when value is
        /// below maxValue and value is not negative, so maxValue is positive there.
        /// </summary>
        private static float RelativeClamp01(float value, float maxValue)
        {
            return Mathf.Clamp01(value / maxValue);
        }
    }
}
