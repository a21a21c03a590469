/*
 * The client side of the Bolt connection. StartConnection starts a Bolt client. Each session list
 * that arrives while the state is Connecting either looks for the remembered session again, or
 * picks the first untried Photon session that passes IsValidSession and connects to it. A refused
 * or failed connect shuts Bolt down and restarts the client after a delay, and attempts keep
 * counting across restarts. Once the count reaches eight and the latest list had no usable
 * session, Bolt shuts down and OnConnectFailed is raised. Reconnect restarts Bolt toward the last
 * server endpoint and raises OnReconnectedFailed when the session cannot be found again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bolt;
using Bolt.Utils;
using UdpKit;
using Zenject;
using UnityEngine;

namespace Valdalia.Networking
{
    public class NetworkLauncherClient : BaseNetworkLauncher, INetworkLauncherClient
    {
        private const string Tag = "NetworLauncherClient";

        private const float TimeAfterStopReconnection = 5f;
        private const float NewConnectAttemptDelay = 1f;
        /// <summary>
        /// Compared with connectionAttemptsCount, which counts every session list handled in the
        /// Connect path, not only lists that led to a connect.
        /// </summary>
        private const int MaxConnectionAttempts = 8;

        public event Action OnConnected;
        public event Action OnReconnectedFailed;

        private int connectionAttemptsCount = 0;
        /// <summary>
        /// Ids of sessions already tried, so a restart after a refusal skips them. The set is
        /// cleared on a successful connect or a stop.
        /// </summary>
        private readonly HashSet<Guid> cachedSessionsGuid = new HashSet<Guid>();

        private Analytics.IAnalyticStatistics analyticStatistics;

        /// <summary>
        /// Set while a restart coroutine is pending, so a second refusal or failure does not
        /// schedule another restart.
        /// </summary>
        private bool isRestarting = false;
        private IEnumerator restartRoutine;
        private IEnumerator reconnectionRoutine;

        /// <summary>
        /// Non-null once a session has been chosen, which sends later session lists down the
        /// reconnect path. Its endpoint is filled in only when Connected arrives.
        /// </summary>
        private ConnecteSessionData connectedSessionData;

        private class ConnecteSessionData
        {
            public UdpEndPoint serverEndPoint;
            public Guid sessionId;
        }

        #region Public Logic

        [Inject]
        public void Construct(Analytics.IAnalyticStatistics analyticStatistics)
        {
            this.analyticStatistics = analyticStatistics;
        }

        public override void StartConnection(IProtocolToken connectionData) => StartClient(connectionData);

        public override void StopConnection()
        {
            GameLogger.Log($"{Tag}: StopConnection");

            base.StopConnection();

            if (restartRoutine != null)
            {
                StopCoroutine(restartRoutine);
                restartRoutine = null;
                isRestarting = false;
            }

            ResetConnectionsAttemptData();
            ResetConnectionSessionData();
            ResetReconnectionTimer();
        }

        /// <summary>
        /// Returns false and does nothing when no session is remembered. Otherwise Bolt is shut
        /// down first, and the shutdown callback restarts the client toward the saved endpoint.
        /// </summary>
        public bool Reconnect()
        {
            if (connectedSessionData != null)
            {
                GameLogger.Log($"{Tag}: Reconect");

                Shutdown(ReconnectToConnectedSessionData);
                return true;
            }

            return false;
        }

        #endregion

        public override void SessionListUpdated(Map<Guid, UdpSession> sessionList)
        {
            GameLogger.Log($"{Tag}: SessionListUpdated currentConectionState <{currentConectionState}>");

            base.SessionListUpdated(sessionList);

            if (currentConectionState == ConectionState.Connecting)
            {
                // A list arriving while Connecting with a remembered session takes the reconnect
                // path. This includes a list that arrives after a session was chosen but before
                // Connected.
                if (ShouldReconnect())
                {
                    Reconnect(sessionList);
                }
                else
                {
                    Connect(sessionList);
                }
            }
        }

        public override void Connected(BoltConnection connection)
        {
            GameLogger.Log($"{Tag}: Connected");

            base.Connected(connection);

            // Clears the attempt count and the tried sessions, so a later round of connecting
            // starts counting from zero.
            ResetConnectionsAttemptData();
            SetConnectionEndPoint(connection);

            OnConnected?.Invoke();
        }

        public override void ConnectRefused(UdpEndPoint endpoint, IProtocolToken token)
        {
            base.ConnectRefused(endpoint, token);

            // The restart is scheduled before the session data is cleared, but the client starts
            // again only after the delay. The next session list therefore finds no remembered
            // session and goes through Connect.
            NewConnectAttempt();

            ResetConnectionSessionData();
            ResetMatchId();
        }

        public override void ConnectFailed(UdpEndPoint endpoint, IProtocolToken token)
        {
            base.ConnectFailed(endpoint, token);

            NewConnectAttempt();

            ResetConnectionSessionData();
            ResetMatchId();
        }

        private void StartClient(IProtocolToken userData)
        {
            GameLogger.Log($"{Tag}: StartClient");

            connectionData = userData;

            BoltLauncher.StartClient();
        }

        private void Connect(Map<Guid, UdpSession> sessionList)
        {
            bool isSessionExist = false;

            foreach (KeyValuePair<Guid, UdpSession> session in sessionList)
            {
                UdpSession photonSession = session.Value;

                // Only the first valid session in the list's order is used, and the break stops
                // further attempts within the same list. A session is added to the tried set only
                // when valid, so rejected sessions are checked again in later lists.
                if (IsValidSession(photonSession))
                {
                    cachedSessionsGuid.Add(photonSession.Id);
                    isSessionExist = true;

                    connectedSessionData = new ConnecteSessionData();
                    SetUdpSessionId(photonSession);
                    SetMatchId(photonSession.Id.ToString());

                    GameLogger.Log($"{Tag}: ConnectAttempt to SessionID: <{photonSession.Id}>");

                    BoltNetwork.Connect(photonSession, connectionData);

                    break;
                }
            }

            // Example: with no usable session in eight lists in a row, the count reaches 8 and
            // StopConnect runs. A list that finds a session never triggers a stop, even when the
            // count is 8 or more.
            connectionAttemptsCount++;

            if (connectionAttemptsCount >= MaxConnectionAttempts && !isSessionExist)
            {
                StopConnect();
            }
        }

        private void Reconnect(Map<Guid, UdpSession> sessionList)
        {
            foreach (KeyValuePair<Guid, UdpSession> session in sessionList)
            {
                UdpSession photonSession = session.Value;

                bool isSessionValid = photonSession.Id == connectedSessionData.sessionId;

                GameLogger.Debug($"{Tag}: Reconnect: photonSession <{photonSession.HostName}> isSessionValid <{isSessionValid}>");

                if (isSessionValid)
                {
                    ResetReconnectionTimer();

                    GameLogger.Debug($"{Tag}: Reconnect: successed. Connect to server.");

                    BoltNetwork.Connect(photonSession, connectionData);

                    return;
                }
            }

            GameLogger.Debug($"{Tag}: Reconnect: failed");

            OnReconnectedFailed?.Invoke();
        }

        private bool IsValidSession(UdpSession session)
        {
            // The host name is compared ordinally and case-sensitively, and an empty MatchName
            // accepts any host. Example: a Photon session with an unseen id and an open token of
            // the matching version is valid. The same session with a closed token, or a token of
            // another type, is rejected.
            bool isSessionValid = session.Source == UdpSessionSource.Photon &&
                                  cachedSessionsGuid.Contains(session.Id) == false &&
                                  (string.IsNullOrEmpty(networkMatchSettings.MatchName) || session.HostName.Equals(networkMatchSettings.MatchName));

            GameLogger.Debug($"{Tag}: IsValidSession: <{session.HostName}> is session valid: <{isSessionValid}>");

            if (isSessionValid)
            {
                ServerRoomToken serverRoomToken = GetServerRoomTokenFromSesion(session);

                if (serverRoomToken != null)
                {
                    bool isRoomOpen = serverRoomToken.IsOpen && serverRoomToken.Version.Equals(networkMatchSettings.MatchConnectionVersion);

                    GameLogger.Log($"{Tag}: IsValidSession: is room valid: <{isRoomOpen}>");

                    return isRoomOpen;
                }
            }

            return false;
        }

        private ServerRoomToken GetServerRoomTokenFromSesion(UdpSession udpSession)
        {
            return udpSession?.GetProtocolToken() as ServerRoomToken;
        }

        private void NewConnectAttempt(float delay = NewConnectAttemptDelay)
        {
            // Further calls are ignored while a restart is pending. The flag clears only after the
            // new client has been started.
            if (isRestarting == false)
            {
                GameLogger.Log($"{Tag}: NewConnectAttempt");

                isRestarting = true;

                restartRoutine = RestartConnection(delay);
                StartCoroutine(restartRoutine);
            }
        }

        private void StopConnect()
        {
            GameLogger.Log($"{Tag}: StopConnect");

            ResetConnectionsAttemptData();

            Shutdown(CallConnectFeild);
        }

        private void ResetConnectionsAttemptData()
        {
            GameLogger.Log($"{Tag}: ResetConnectionsAttemptData");

            cachedSessionsGuid.Clear();

            connectionAttemptsCount = 0;
        }

        private void SetUdpSessionId(UdpSession udpSession) => connectedSessionData.sessionId = udpSession.Id;

        private void SetConnectionEndPoint(BoltConnection boltConnection) => connectedSessionData.serverEndPoint = boltConnection.RemoteEndPoint;

        private void ResetConnectionSessionData() => connectedSessionData = null;

        private bool ShouldReconnect()
        {
            bool shouldReconnect = (connectedSessionData != null);

            GameLogger.Debug($"{Tag}: ShouldReconnect: <{shouldReconnect}>");

            return shouldReconnect;
        }

        /// <summary>
        /// The timer starts before Bolt does. It is stopped only when the reconnect path finds the
        /// session or when StopConnection runs; otherwise it raises OnReconnectedFailed after five
        /// seconds.
        /// </summary>
        private void ReconnectToConnectedSessionData()
        {
            reconnectionRoutine = StartReconnectionTimer();
            StartCoroutine(reconnectionRoutine);

            BoltLauncher.StartClient(connectedSessionData.serverEndPoint);
        }

        private void ResetReconnectionTimer()
        {
            if (reconnectionRoutine != null)
            {
                StopCoroutine(reconnectionRoutine);
                reconnectionRoutine = null;
            }
        }

        private void SetMatchId(string matchId) => analyticStatistics.SetMatchId(matchId);

        private void ResetMatchId() => analyticStatistics.ResetMatchId();

        #region Coroutines

        private IEnumerator RestartConnection(float delay)
        {
            GameLogger.Log($"{Tag}: RestartConnection with delay: <{delay}>");

            // The one-frame deferred shutdown runs before the delay ends, so the old Bolt instance
            // has stopped when StartClient is called.
            Shutdown(null);

            yield return new WaitForSeconds(delay);

            BoltLauncher.StartClient();

            isRestarting = false;
        }

        private IEnumerator StartReconnectionTimer()
        {
            yield return new WaitForSeconds(TimeAfterStopReconnection);

            OnReconnectedFailed?.Invoke();
        }

        #endregion
    }
}
