/*
 * Keeps a health flag as an int that is 1 for healthy and 0 for unhealthy, so it can be read and
 * set through Interlocked. Zenject calls Tick every frame, and on every 30th frame CheckHealth
 * recomputes the flag from the idle state, the shutdown request and whether BoltNetwork is
 * running.
 */
using System.Threading;
using UnityEngine;
using Zenject;

namespace Valdalia.Deployment
{
    public class HealthChecker : IHealthChecker, ITickable
    {
        /// <summary>
        /// Frames between checks; with 30, checks happen on frames 0, 30, 60 and so on.
        /// </summary>
        private const int CheckHealthRate = 30;

        private readonly IIdleSystemServer idleSystemServer;
        private readonly ISessionGameCounterServer sessionGameCounterServer;

        private int isHealthy;

        public HealthChecker(IIdleSystemServer idleSystemServer, ISessionGameCounterServer sessionGameCounterServer)
        {
            this.idleSystemServer = idleSystemServer;
            this.sessionGameCounterServer = sessionGameCounterServer;
        }

        public bool IsHealthy
        {
            // Comparing 1 with 1 never changes the value, so this works as an atomic read.
            get { return (Interlocked.CompareExchange(ref isHealthy, 1, 1) == 1) ? true : false; }
            set
            {
                if (value)
                {
                    // This stores 1 only when the value is 0; if it is already 1, nothing changes.
                    Interlocked.CompareExchange(ref this.isHealthy, 1, 0);
                }
                else
                {
                    Interlocked.CompareExchange(ref this.isHealthy, 0, 1);
                }
            }
        }

        public void Tick()
        {
            if (IsTimeToCheckHealth())
            {
                CheckHealth();
            }
        }

        private bool IsTimeToCheckHealth()
        {
            return Time.frameCount % CheckHealthRate == 0;
        }

        private void CheckHealth()
        {
            // Idle wins over everything and counts as healthy. Otherwise a pending shutdown counts
            // as unhealthy. Only when neither applies does the running state of BoltNetwork
            // decide.
            isHealthy = idleSystemServer.IsInIdle
                ? 1
                : sessionGameCounterServer.IsNeedShutdown
                    ? 0
                    : BoltNetwork.IsRunning ? 1 : 0;
        }
    }
}
