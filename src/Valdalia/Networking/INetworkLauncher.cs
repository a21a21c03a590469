/*
 * Starts and stops a Bolt connection from a protocol token, with a shutdown flag and events for
 * start, failure and shutdown.
 */
using System;
using Bolt;

namespace Valdalia.Networking
{
    public interface INetworkLauncher
    {
        bool IsBoltShutdowned { get; }

        void StartConnection(IProtocolToken connectionData);

        void StopConnection();

        event Action OnBoltStartDone;

        event Action OnConnectFailed;

        event Action OnBoltShutdowned;
    }
}
