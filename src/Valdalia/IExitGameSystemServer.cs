using System;

namespace Valdalia
{
    public interface IExitGameSystemServer
    {
        /// <summary>
        /// Raised before the connection is closed.
        /// </summary>
        event Action<BoltConnection, DisconnectionStatus> OnPlayerExitGame;

        /// <summary>
        /// The status reaches the client in a GameDisconnectionToken.
        /// </summary>
        void DisconnectPlayer(BoltConnection playerConnection, DisconnectionStatus disconnectionStatus);
    }
}
