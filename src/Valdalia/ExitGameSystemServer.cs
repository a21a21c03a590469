/*
 * Handles players leaving the game on the server. A Bolt global listener receives the client's
 * ClientLeaveGame event, maps its leave status to a DisconnectionStatus, raises OnPlayerExitGame
 * and then disconnects the connection with a GameDisconnectionToken that holds that status. Server
 * code can also drop a player directly through the public DisconnectPlayer, which skips the status
 * mapping.
 */
using System;
using Bolt;
using UdpKit;

namespace Valdalia
{
    public class ExitGameSystemServer : GlobalEventListener, IExitGameSystemServer
    {
        private const string Tag = "ExitGameSystemServer";

        public event Action<BoltConnection, DisconnectionStatus> OnPlayerExitGame;

        public override void OnEvent(ClientLeaveGame evnt)
        {
            BoltConnection connection = evnt.RaisedBy;
            int leaveStatus = evnt.LeaveStatus;
            // GetPlayer resolves the player bound to the sending connection; if no player is
            // bound, the event is only logged and the connection is left alone.
            ValdaliaPlayer valdaliaPlayer = connection.GetPlayer();
            if (valdaliaPlayer != null)
            {
                DisconnectPlayer(valdaliaPlayer, (ExitGameStatus)leaveStatus);
            }
            else
            {
                GameLogger.Error(string.Format("{0}, OnEvent ClientLeaveGame: ValdaliaPlayer for connection <{1}> is null!", Tag, connection));
            }
        }

        public void DisconnectPlayer(BoltConnection playerConnection, DisconnectionStatus disconnectionStatus)
        {
            DisconnectPlayerFromServer(playerConnection, disconnectionStatus);
        }

        private void DisconnectPlayerFromServer(BoltConnection playerConnection, DisconnectionStatus disconnectionStatus)
        {
            if (OnPlayerExitGame != null)
            {
                // This event is raised before the connection is told to disconnect, so subscribers
                // still get it first.
                OnPlayerExitGame(playerConnection, disconnectionStatus);
            }
            // The status goes into the token as an int, and ExitGameSystemClient casts it back on
            // the client.
            playerConnection.Disconnect(new GameDisconnectionToken((int)disconnectionStatus), UdpConnectionDisconnectReason.Disconnected);
        }

        /// <summary>
        /// Only Leave is mapped; any other status throws instead of disconnecting.
        /// </summary>
        private void DisconnectPlayer(ValdaliaPlayer player, ExitGameStatus exitGameStatus)
        {
            DisconnectionStatus disconnectionStatus;

            if (exitGameStatus == ExitGameStatus.Leave)
            {
                disconnectionStatus = DisconnectionStatus.PlayerLeaveGame;
            }
            else
            {
                throw new ArgumentOutOfRangeException("exitGameStatus", exitGameStatus, string.Format("{0}, There is no logic for status <{1}>!", Tag, exitGameStatus));
            }

            DisconnectPlayerFromServer(player.Connection, disconnectionStatus);
        }
    }
}
