/*
 * Client-side events for a player start, a disconnection and the beginning of Bolt shutdown.
 */
using System;

namespace Valdalia
{
    public interface IClientCallbacks
    {
        event Action<ValdaliaPlayer> OnPlayerStarted;

        event Action<BoltConnection> OnDisconnected;

        event Action OnBoltShutdownBegin;
    }
}
