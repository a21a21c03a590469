/*
 * Server contract that toggles lobby mode and raises events when a BoltConnection connects,
 * disconnects or reconnects.
 */
using System;

namespace Valdalia
{
    public interface IPlayerConnectionHandlerServer
    {
        void SetLobby(bool isLobby);

        event Action<BoltConnection> OnPlayerConnected;

        event Action<BoltConnection> OnPlayerDisconnected;

        event Action<BoltConnection> OnPlayerReconnected;
    }
}
