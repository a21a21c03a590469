/*
 * Sends the client's leave request to the server, and turns the client's disconnect callback into
 * an OnPlayerDisconnected event that carries a DisconnectionStatus read from the disconnect token.
 */
using System;

namespace Valdalia
{
    public class ExitGameSystemClient : IExitGameSystemClient
    {
        public event Action<BoltConnection, DisconnectionStatus> OnPlayerDisconnected;

        public ExitGameSystemClient(IClientCallbacks clientCallbacks)
        {
            clientCallbacks.OnDisconnected += ClientCallbacksOnDisconnected;
        }

        /// <summary>
        /// Asks the server to drop this client; the status travels as an int and the server accepts
        /// only Leave.
        /// </summary>
        public void ExitGame(ExitGameStatus exitGameStatus)
        {
            ClientLeaveGame clientLeaveGame = ClientLeaveGame.Create();
            clientLeaveGame.LeaveStatus = (int)exitGameStatus;
            clientLeaveGame.Send();
        }

        private void ClientCallbacksOnDisconnected(BoltConnection connection)
        {
            // Unknown is kept when the server sent no token or sent a token of another type.
            DisconnectionStatus nonNullDisconnectionStatus = DisconnectionStatus.Unknown;
            var gameDisconnectionToken = connection.DisconnectToken as GameDisconnectionToken;
            if (gameDisconnectionToken != null)
            {
                // The token carries the status as an int, and the server builds it from
                // (int)DisconnectionStatus, so this cast restores the same enum value.
                nonNullDisconnectionStatus = (DisconnectionStatus)gameDisconnectionToken.StatusCode;
            }

            if (OnPlayerDisconnected != null)
            {
                OnPlayerDisconnected(connection, nonNullDisconnectionStatus);
            }
        }
    }
}
