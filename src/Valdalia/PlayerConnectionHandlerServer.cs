/*
 * Runs server-side admission and the life of player connections. ConnectRequest accepts a
 * connection while the room is open or for a known user who is still inside the reconnection
 * window. Connected either creates a new player after the meta server approves the user and skin,
 * or reattaches an existing player to the new connection. Disconnected either destroys the player
 * in the lobby, or keeps it marked offline in game so the user can come back. Shared state is the
 * per-user dictionary and the set of connections still waiting for the meta server. Construct must
 * run before Bolt callbacks arrive.
 */
using System;
using Bolt;
using UnityEngine;

namespace Valdalia
{
    public class PlayerConnectionHandlerServer : GlobalEventListener, IPlayerConnectionHandlerServer
    {
        public event Action<BoltConnection> OnPlayerConnected;
        public event Action<BoltConnection> OnPlayerDisconnected;
        public event Action<BoltConnection> OnPlayerReconnected;

        private Networking.INetworkLauncherServer networkLauncherServer;
        private IPlayerFactoryServer playersFactory;
        private BodyFactory bodyFactory;
        private LevelSettings levelSettings;
        private PlayerSettings playerSettings;
        private Meta.IMetaServer metaServer;
        private BodySettings bodySettings;
        private Settings.NetworkConnectionSettings networkConnectionSettings;
        private IExitGameSystemServer exitGameSystemServer;

        /// <summary>
        /// Keyed by UserUID. Entries survive disconnections during a game so the same user can
        /// reconnect. They are removed only in lobby mode or at shutdown.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, ConnectedPlayerData> connectedPlayersDataDict = new System.Collections.Generic.Dictionary<string, ConnectedPlayerData>();//<UserUID, player>
        /// <summary>
        /// Connections whose meta-server check is still running. A response for a connection no
        /// longer in this set is thrown away.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<BoltConnection> pendingConnections = new System.Collections.Generic.HashSet<BoltConnection>();

        private const string Tag = "PlayerConnectionHandlerServer";

        /// <summary>
        /// Chooses the disconnection policy: true destroys the player, false keeps it for
        /// reconnection.
        /// </summary>
        private bool isLobby;

        [Zenject.Inject]
        public void Construct(Networking.INetworkLauncherServer networkLauncherServer, IPlayerFactoryServer playersFactory,
                              BodyFactory bodyFactory, LevelSettings levelSettings, PlayerSettings playerSettings, Meta.IMetaServer metaServer,
                              Settings.NetworkConnectionSettings networkConnectionSettings, BodySettings bodySettings, IExitGameSystemServer exitGameSystemServer)
        {
            this.networkLauncherServer = networkLauncherServer;
            this.playersFactory = playersFactory;
            this.bodyFactory = bodyFactory;
            this.levelSettings = levelSettings;
            this.playerSettings = playerSettings;
            this.metaServer = metaServer;
            this.networkConnectionSettings = networkConnectionSettings;
            this.bodySettings = bodySettings;
            this.exitGameSystemServer = exitGameSystemServer;

            // Exit requests from the exit system come back through
            // ExitGameSystemServer_OnPlayerExitGame, so the player data stays consistent.
            exitGameSystemServer.OnPlayerExitGame += ExitGameSystemServer_OnPlayerExitGame;
        }

        public override void BoltStartDone()
        {
            playersFactory.Restart();
        }

        public override void ConnectRequest(UdpKit.UdpEndPoint endpoint, IProtocolToken token)
        {
            GameLogger.Log($"{Tag}: ConnectRequest with token <{token}>");

            // A closed room still admits a returning user. A token that is not a UserToken casts
            // to null, which counts as not existing.
            if (networkLauncherServer.IsServerRoomOpen || IsPlayerAlreadyExisted(token as UserToken))
            {
                GameLogger.Log($"{Tag}, ConnectRequest: Accept: token <{token}>");

                BoltNetwork.Accept(endpoint);
            }
            else
            {
                GameLogger.Log($"{Tag}, ConnectRequest: Refuse: token <{token}>");

                BoltNetwork.Refuse(endpoint);
            }
        }

        public override void Connected(BoltConnection connection)
        {
            BoltConsole.Write($"{Tag}: Connected <{connection}>", Color.magenta);
            GameLogger.Log($"{Tag}, Connected: connection <{connection}>");

            // Connections without a UserToken get no player and are not disconnected here.
            if (connection.ConnectToken is UserToken userToken)
            {
                string userUID = userToken.UserUID;

                if (!connectedPlayersDataDict.ContainsKey(userUID))
                {
                    // An unknown skin id is rejected before the meta server is asked.
                    SkinData userSkin = bodySettings.GetSkinBySkinId(userToken.SkinId);

                    if (userSkin == null)
                    {
                        exitGameSystemServer.DisconnectPlayer(connection, DisconnectionStatus.SkinNotAvailable);
                        GameLogger.Error($"{Tag}, Connected: userSkin with id <{userToken.SkinId}> is null!");
                        return;
                    }

                    // Added before the asynchronous call, so a disconnection during the wait can
                    // cancel the response.
                    pendingConnections.Add(connection);
                    metaServer.CheckUserData(userToken.UserUID, userSkin.AchievementId, userSkin.BonusId, userToken.UserName, response =>
                    {
                        // Remove returns false once Disconnected or shutdown has dropped this
                        // connection, so late answers are ignored.
                        if (!pendingConnections.Remove(connection))
                        {
                            return;
                        }

                        // Another connection for the same user may have registered while this one
                        // waited. That case goes through the existing-player path, which turns
                        // away a second active device.
                        if (connectedPlayersDataDict.ContainsKey(userUID))
                        {
                            SetupExistedPlayer(connection, userUID);
                            return;
                        }

                        if (response.IsSuccess)
                        {
                            // An AchievementId of -1 means the skin has no requirement. Otherwise
                            // an unlocked achievement or an active bonus allows it.
                            if (userSkin.AchievementId == -1 ||
                                response.IsAchievementIdValid || 
                                response.IsBonusActive)
                            {
                                GameLogger.Log($"{Tag}, Connected: SetupPlayer: userToken <{userToken}>");
                                SetupPlayer(connection, userToken, response.IsNameValid);
                            }
                            else
                            {
                                exitGameSystemServer.DisconnectPlayer(connection, DisconnectionStatus.SkinNotAvailable);
                                GameLogger.Error($"PlayerConnectionHandlerServer, Connected, CheckUserData: skin <{userSkin}> is unavailable!");
                            }
                        }
                        else
                        {
                            exitGameSystemServer.DisconnectPlayer(connection, DisconnectionStatus.MetaServerError);
                            GameLogger.Error($"PlayerConnectionHandlerServer, Connected, CheckUserData: response failed!");
                        }
                    });
                }
                else
                {
                    GameLogger.Log("PlayerConnectionHandlerServer, Connected: SetupExistedPlayer");
                    SetupExistedPlayer(connection, userUID);
                }
            }
        }

        /// <summary>
        /// The pending entry is cleared first so that a meta-server reply arriving later is
        /// dropped. OnPlayerDisconnected fires for every connection, even one without a player.
        /// </summary>
        public override void Disconnected(BoltConnection connection)
        {
            BoltConsole.Write($"{Tag}: Disconnected <{connection}>", Color.magenta);
            GameLogger.Log($"{Tag}, Disconnected: connection <{connection}>");

            pendingConnections.Remove(connection);
            OnPlayerDisconnected?.Invoke(connection);

            if (connection.GetPlayer() != null)
            {
                DisconnectPlayer(connection);
            }
        }

        /// <summary>
        /// Clears all user records, so nobody can reconnect to players from before the shutdown.
        /// </summary>
        public override void BoltShutdownBegin(AddCallback registerDoneCallback)
        {
            connectedPlayersDataDict.Clear();
            pendingConnections.Clear();

            base.BoltShutdownBegin(registerDoneCallback);
        }

        public void SetLobby(bool isLobby)
        {
            this.isLobby = isLobby;
        }

        /// <summary>
        /// The token is the connection's own ConnectToken, so censoring it before CreatePlayer
        /// means the factory sees the censored name.
        /// </summary>
        private void SetupPlayer(BoltConnection connection, UserToken userToken, bool isValidName)
        {
            if (!isValidName)
            {
                userToken.SetCensoredName(playerSettings.GeneralSettings.CensoredPlayerName);
            }

            ValdaliaPlayer player = CreatePlayer(connection);
            ConnectedPlayerData connectedPlayerData = new ConnectedPlayerData(player, true);

            connectedPlayersDataDict.Add(userToken.UserUID, connectedPlayerData);
            OnPlayerConnected?.Invoke(connection);
        }

        /// <summary>
        /// Allows reconnection only within the configured window. With a 30-second window and a
        /// disconnection at 100 s, a request at 125 s passes (100 ≥ 95) and one at 140 s fails (100
        /// ≥ 110 is false).
        /// </summary>
        private bool IsPlayerAlreadyExisted(UserToken userToken)
        {
            return userToken != null && 
                   connectedPlayersDataDict.ContainsKey(userToken.UserUID) && 
                   connectedPlayersDataDict[userToken.UserUID].TimeOfDisconnection >= Time.time - networkConnectionSettings.TimeAfterForbidenToReconnect;
        }

        /// <summary>
        /// The body spawns at a random level position kept half a default body size away from the
        /// edges.
        /// </summary>
        private ValdaliaPlayer CreatePlayer(BoltConnection connection)
        {
            UserToken userToken = (UserToken)connection.ConnectToken;

            ValdaliaPlayer player = playersFactory.CreatePlayer(connection, userToken);
            bodyFactory.CreateBody(player, levelSettings.GetRandomPosition(playerSettings.body.DefaultSize * 0.5f));
            
            return player;
        }

        private void AssignControlToPlayer(BoltConnection boltConnection, ValdaliaPlayer player)
        {
            playersFactory.AssignClientControl(boltConnection, player);
        }

        /// <summary>
        /// Each existing body is handed to the new connection and reconnected, so the returning
        /// client controls all of its bodies again.
        /// </summary>
        private void AwakeAllPlayerBodies(ValdaliaPlayer player)
        {
            PlayerBodyContainer playerBodyContainer = player.PlayerBodyContainer;

            for (int i = 0, iMax = playerBodyContainer.BodyCount; i < iMax; i++)
            {
                IPlayerBody body = playerBodyContainer.Bodies[i];
                
                bodyFactory.AssignControlToClient(player.Connection, body);
                body.ReconnectBody();
            }
        }

        /// <summary>
        /// A user already in game is treated as playing from a second device and rejected.
        /// Otherwise the stored player, its bodies and its area trigger are bound to the new
        /// connection in that order, and then OnPlayerReconnected fires.
        /// </summary>
        private void SetupExistedPlayer(BoltConnection boltConnection, string userUid)
        {
            ConnectedPlayerData connectedPlayerData = connectedPlayersDataDict[userUid];

            if (!connectedPlayerData.IsInGame)
            {
                connectedPlayerData.SetPlayerInGame(true);
                ValdaliaPlayer player = connectedPlayerData.Player;
                AssignControlToPlayer(boltConnection, player);
                AwakeAllPlayerBodies(player);
                // Restarting the trigger re-fires enter events, so objects in view are scoped to
                // the new connection.
                RestartPlayerAOI(player);

                OnPlayerReconnected?.Invoke(boltConnection);
            }
            else
            {
                exitGameSystemServer.DisconnectPlayer(boltConnection, DisconnectionStatus.AttemptToPlayFromSecondDevice);
            }
        }

        /// <summary>
        /// In the lobby the player and bodies are destroyed and the record dropped, so reconnection
        /// is impossible. In game the record stays, marked offline with a disconnection time for
        /// the reconnection window.
        /// </summary>
        private void DisconnectPlayer(BoltConnection connection)
        {
            if (connection.ConnectToken is UserToken userToken)
            {
                string userUID = userToken.UserUID;

                if (connectedPlayersDataDict.ContainsKey(userUID))
                {
                    ConnectedPlayerData connectedPlayerData = connectedPlayersDataDict[userUID];

                    if (isLobby)
                    {
                        if (connectedPlayerData.Player != null)
                        {
                            RemovePlayer(connectedPlayerData.Player);
                        }
                        
                        DisconnectAllPlayerBodyColliders(connectedPlayerData.Player);
                        connectedPlayersDataDict.Remove(userUID);
                    }
                    else
                    {
                        connectedPlayerData.SetPlayerInGame(false);
                        connectedPlayerData.SetTimeOfDisconnection(Time.time);
                    }
                }
            }
        }

        private void RemovePlayer(ValdaliaPlayer valdaliaPlayer)
        {
            BoltNetwork.Destroy(valdaliaPlayer.gameObject);
        }

        private void DisconnectAllPlayerBodyColliders(ValdaliaPlayer player)
        {
            PlayerBodyContainer playerBodyContainer = player.PlayerBodyContainer;

            for (int i = 0, iMax = playerBodyContainer.BodyCount; i < iMax; i++)
            {
                BoltNetwork.Destroy(playerBodyContainer.Bodies[i].gameObject);
            }
        }

        private void RestartPlayerAOI(ValdaliaPlayer player)
        {
            player.GetComponent<PlayerAOI>().RestartAOICollider();
        }

        /// <summary>
        /// A rejected second device has the same UserUID as the player already in game. Skipping it
        /// here keeps that player's record from being marked offline.
        /// </summary>
        private void ExitGameSystemServer_OnPlayerExitGame(BoltConnection playerConnection, DisconnectionStatus disconnectionStatus)
        {
            if (disconnectionStatus != DisconnectionStatus.AttemptToPlayFromSecondDevice)
            {
                DisconnectPlayer(playerConnection);
            }
        }

        /// <summary>
        /// Per-user record of the server-side player object, whether a connection is currently
        /// using it, and when it last disconnected.
        /// </summary>
        private class ConnectedPlayerData
        {
            public ValdaliaPlayer Player { get; }
            public bool IsInGame { get; private set; }
            public float TimeOfDisconnection { get; private set; }

            public ConnectedPlayerData(ValdaliaPlayer player, bool isInGame)
            {
                Player = player;
                IsInGame = isInGame;
            }

            public void SetPlayerInGame(bool isInGame)
            {
                IsInGame = isInGame;
            }

            public void SetTimeOfDisconnection(float timeOfDisconnection)
            {
                TimeOfDisconnection = timeOfDisconnection;
            }
        }
    }
}
