/*
 * Client launcher adding connect and failed-reconnect events and a bool-returning Reconnect.
 */
using System;

namespace Valdalia.Networking
{
    public interface INetworkLauncherClient : INetworkLauncher
    {
        event Action OnConnected;

        event Action OnReconnectedFailed;

        bool Reconnect();
    }
}
