/*
 * Forwards zone timer events from BRZoneManagerClient to an IBRTimerView. Activation passes on the
 * time to count from, and deactivation hides the timer. The constructor subscribes both handlers
 * and Dispose removes them, so Dispose has to run before the presenter is dropped or the client
 * keeps calling into it.
 */
using UnityEngine;

namespace Valdalia
{
    public class BRGameScreenViewPresenter
    {
        private readonly BRZoneManagerClient brZoneManagerClient;
        private readonly IBRTimerView brTimerView;

        public BRGameScreenViewPresenter(BRZoneManagerClient brZoneManagerClient, IBRTimerView brTimerView)
        {
            this.brZoneManagerClient = brZoneManagerClient;
            this.brTimerView = brTimerView;

            brZoneManagerClient.OnActivateTimer += BrZoneManagerClient_OnActivateTimer;
            brZoneManagerClient.OnDeactivateTimer += BrZoneManagerClient_OnDeactivateTimer;
        }

        /// <summary>
        /// Removes the same method groups that the constructor added. A second call does nothing,
        /// because removing a handler that is not subscribed leaves the event unchanged.
        /// </summary>
        public void Dispose()
        {
            brZoneManagerClient.OnActivateTimer -= BrZoneManagerClient_OnActivateTimer;
            brZoneManagerClient.OnDeactivateTimer -= BrZoneManagerClient_OnDeactivateTimer;
        }

        private void BrZoneManagerClient_OnActivateTimer(float time)
        {
            brTimerView.SetActiveTime(time);
        }

        private void BrZoneManagerClient_OnDeactivateTimer()
        {
            brTimerView.DeactivateTimer();
        }
    }
}
