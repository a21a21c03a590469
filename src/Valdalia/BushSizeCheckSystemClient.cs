/*
 * Checks every 0.5 seconds whether any of a player's bodies has grown past the bush threshold. It
 * raises OnDangerSizeReached or OnSafeSizeReached only when that answer changes. Start binds the
 * player's body container and arms the timer unless the player resists bushes, Tick drives the
 * checks, and Terminate disarms the timer, clears the container and returns to the safe state.
 */
using System;
using Zenject;

namespace Valdalia
{
    public class BushSizeCheckSystemClient : IBushSizeCheckSystemClient, ITickable
    {
        private const float CheckBodiesSizeTimeInterval = 0.5f;

        private readonly Settings.BushSettings bushSettings;

        private PlayerBodyContainer playerBodyContainer;
        private bool isNeedTimerToCheckBodiesSize;
        private float timerToCheckBodiesSize;


        public event Action OnDangerSizeReached;
        public event Action OnSafeSizeReached;


        public bool IsDangerSizeReached { get; private set; }


        public BushSizeCheckSystemClient(Settings.BushSettings bushSettings)
        {
            this.bushSettings = bushSettings;
        }


        public void Tick()
        {
            if (isNeedTimerToCheckBodiesSize)
            {
                timerToCheckBodiesSize += UnityEngine.Time.deltaTime;

                // The timer resets to zero instead of subtracting the interval, so each frame's
                // overshoot is dropped and the checks drift slightly later than every 0.5 s.
                if (timerToCheckBodiesSize >= CheckBodiesSizeTimeInterval)
                {
                    timerToCheckBodiesSize = 0;

                    CheckBodiesSize();
                }
            }
        }


        public void Start(ValdaliaPlayer player)
        {
            // A bush-resistant player is never polled, so IsDangerSizeReached keeps its current
            // value.
            if (IsPlayerHasBushResist(player))
            {
                return;
            }

            playerBodyContainer = player.PlayerBodyContainer;

            isNeedTimerToCheckBodiesSize = true;
        }


        /// <summary>
        /// Resets the flag, raising OnSafeSizeReached if danger was active, so listeners restore
        /// the safe sprite.
        /// </summary>
        public void Terminate()
        {
            isNeedTimerToCheckBodiesSize = false;
            SetIsDangerSizeReached(false);
            playerBodyContainer = null;
        }


        private void CheckBodiesSize()
        {
            // The loop stops at the first body above the threshold. The safe state is set only
            // when no body is above it.
            foreach (var playerBody in playerBodyContainer.Bodies)
            {
                if (IsBodyLargerThanBush(playerBody.Radius))
                {
                    SetIsDangerSizeReached(true);
                    return;
                }
            }

            SetIsDangerSizeReached(false);
        }


        private bool IsBodyLargerThanBush(float bodyRadius)
        {
            // Size is treated as a diameter. Example: Size 4 and ratio 1.25 give 4 × 0.5 × 1.25 =
            // 2.5, so a body radius of 2.6 counts as dangerous.
            var bushRadiusWithBonus = bushSettings.Size * 0.5f * bushSettings.SizeDifferentRationForPlayerBody;
            return bodyRadius > bushRadiusWithBonus;
        }


        private void SetIsDangerSizeReached(bool isReached)
        {
            // Setting the same value again raises no event.
            if (IsDangerSizeReached != isReached)
            {
                IsDangerSizeReached = isReached;

                if (isReached)
                    OnDangerSizeReached?.Invoke();
                else
                    OnSafeSizeReached?.Invoke();
            }
        }


        private static bool IsPlayerHasBushResist(ValdaliaPlayer player)
        {
            return player.PlayerEffects.IsBushResist;
        }
    }
}
