/*
 * While active, drains mass from every living body heavier than the default mass, once every fifth
 * frame. A single step covers the time accumulated since the last one, so the loss scales with
 * elapsed time rather than frame count. Each step's loss grows with the body's mass and with the
 * owner's loss factor. A body pushed below the default mass is reset to the default size.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class BodyMassCollector : ITickable
    {
        /// <summary>
        /// Starts false, so nothing is drained until SetActive(true) is called.
        /// </summary>
        private bool isActive;
        private float cachedDeltaTime;

        private readonly PlayerSettings playerSettings;
        private readonly PlayersContainer playersContainer;

        public BodyMassCollector(PlayerSettings settings, PlayersContainer playersContainer)
        {
            playerSettings = settings;
            this.playersContainer = playersContainer;
        }

        public void SetActive(bool isActive)
        {
            this.isActive = isActive;
        }

        public void Tick()
        {
            if (isActive)
            {
                // The drain runs on frames 5, 10, 15 and so on. Each of those uses the deltas
                // summed on the four frames before it, then resets the sum; the drain frame's own
                // delta is not added.
                if (Time.frameCount % 5 == 0)
                {
                    TakePlayersMass();
                    cachedDeltaTime = 0;
                }
                else
                {
                    cachedDeltaTime += Time.deltaTime;
                }
            }
        }

        private void TakePlayersMass()
        {
            foreach (var player in playersContainer.GetAllPlayers())
            {
                TakeBodiesMass(player.PlayerBodyContainer.Bodies, player.PlayerEffects.LossMassFactor);
            }
        }

        private void TakeBodiesMass(IEnumerable<IPlayerBody> bodies, float lossMassFactor)
        {
            foreach (var body in bodies)
            {
                if (body.IsAlive && body.MassValue > playerSettings.body.DefaultMass)
                {
                    // Loss equals (mass times LossMassRatio plus DefaultLossMass) times factor
                    // times elapsed. For example, mass 100, ratio 0.01, DefaultLossMass 0.5,
                    // factor 1 and 0.08 s give (1 + 0.5) × 0.08 = 0.12 area removed.
                    var changedSizeArea = ((body.MassValue * playerSettings.body.LossMassRatio) +
                                           playerSettings.body.DefaultLossMass) * lossMassFactor * cachedDeltaTime;

                    body.ChangeSizeArea(changedSizeArea * -1);

                    // If the step overshoots below the default mass, the body is set back to the
                    // default size instead of staying undersized.
                    if (body.MassValue < playerSettings.body.DefaultMass)
                    {
                        body.SetSize(playerSettings.body.DefaultSize);
                    }
                }
            }
        }
    }
}
