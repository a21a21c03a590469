/*
 * Offers a one-off reachability check, plus start and stop calls for continuous checking whose
 * changes arrive as Unity NetworkReachability values.
 */
using System;
using UnityEngine;

namespace Valdalia
{
    public interface IInternetReachabilitySystemClient
    {
        event Action<NetworkReachability> OnReachabilityChanged;

        bool IsInternetReachable();

        void StartContinuousCheck();

        void StopContinuousCheck();
    }
}
