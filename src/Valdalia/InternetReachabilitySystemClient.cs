/*
 * Watches Unity's internet reachability and raises an event when it changes. Zenject calls Tick
 * every frame. Polling happens only between StartContinuousCheck and StopContinuousCheck. Changes
 * are measured against the value stored at start, so the state at start itself is never reported.
 */
using System;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class InternetReachabilitySystemClient : IInternetReachabilitySystemClient, ITickable
    {
        public event Action<NetworkReachability> OnReachabilityChanged;

        private bool isContinuousChecking;
        private NetworkReachability previousNetworkReachability;

        public void Tick()
        {
            if (isContinuousChecking)
            {
                CheckCurrentReachability();
            }
        }

        /// <summary>
        /// Any kind of reachability, carrier or local area network, counts as reachable.
        /// </summary>
        public bool IsInternetReachable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public void StartContinuousCheck()
        {
            // Storing the current state here means only changes after this call fire
            // OnReachabilityChanged.
            previousNetworkReachability = Application.internetReachability;

            isContinuousChecking = true;
        }

        public void StopContinuousCheck()
        {
            isContinuousChecking = false;
        }

        private void CheckCurrentReachability()
        {
            if (Application.internetReachability != previousNetworkReachability)
            {
                previousNetworkReachability = Application.internetReachability;
                OnReachabilityChanged?.Invoke(previousNetworkReachability);
            }
        }
    }
}
