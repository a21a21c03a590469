/*
 * The server side of the Bolt connection. StartConnection starts a Bolt server. When Bolt reports
 * the start done, a new GUID match id is created, and the server is published under the settings'
 * MatchName, or under the id when that name is empty. The published room token is closed and
 * carries the connection version. UpdateServerInfo republishes under the same name with a new open
 * flag, which clients require before joining.
 */
using System;
using Bolt;
using UdpKit;

namespace Valdalia.Networking
{
    public class NetworkLauncherServer : BaseNetworkLauncher, INetworkLauncherServer
    {
        private const string Tag = "NetworLauncherServer";

        /// <summary>
        /// Empty until BoltStartDone has run.
        /// </summary>
        protected string cachedMatchName = string.Empty;

        private string matchId;
        private bool isServerRoomOpen;

        public string MatchId => matchId;
        public bool IsServerRoomOpen => isServerRoomOpen;

        public override void StartConnection(IProtocolToken connectionData)
        {
            this.connectionData = connectionData;

            StartServer();
        }

        public void UpdateServerInfo( bool isServerOpen)
        {
            SetServerInfo(cachedMatchName,isServerOpen);
        }

        private void StartServer()
        {
            GameLogger.Log($"{Tag}: StartServer");

            BoltLauncher.StartServer();
        }

        public override void BoltStartDone()
        {
            // Runs before base.BoltStartDone, so OnBoltStartDone listeners already see MatchId and
            // the published room.
            SetupServer();

            base.BoltStartDone();
        }

        public override void ConnectAttempt(UdpEndPoint endpoint, IProtocolToken token)
        {
            GameLogger.Log($"{Tag}: ConnectAttempt with token <{token}>");
        }

        private void SetupServer()
        {
            this.matchId = Guid.NewGuid().ToString();

            cachedMatchName = string.IsNullOrEmpty(networkMatchSettings.MatchName) ? matchId : networkMatchSettings.MatchName;
      
            SetServerInfo(cachedMatchName,false);
        }

        private void SetServerInfo(string serverName, bool isServerOpen)
        {
            GameLogger.Log($"{Tag}: UpdateServerInfo Room is <{isServerOpen}>");

            ServerRoomToken sessionRoomToken = new ServerRoomToken(isServerOpen, networkMatchSettings.MatchConnectionVersion);
            this.isServerRoomOpen = isServerOpen;

            BoltNetwork.SetDedicatedServerInfo(serverName, sessionRoomToken);
        }
    }
}
