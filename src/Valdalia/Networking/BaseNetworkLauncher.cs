/*
 * The base for the Bolt launchers, which turns Bolt's global callbacks into a connection state and
 * three events. BoltStartBegin marks Connecting and Connected marks Connected. BoltShutdownBegin
 * marks Disconnecting and registers a done callback that marks Disconnected and raises
 * OnBoltShutdowned. Subclasses start Bolt in StartConnection. Shutdown defers the actual shutdown
 * by one frame through a coroutine, and StopConnection cancels any such pending shutdown before
 * shutting down at once. The refused and failed callbacks only log here, leaving retries to
 * subclasses.
 */
using System;
using System.Collections;
using Bolt;
using UdpKit;
using Zenject;

namespace Valdalia.Networking
{
    public abstract class BaseNetworkLauncher : GlobalEventListener, INetworkLauncher
    {
        private const string Tag = "NetworLauncher";

        public event Action OnBoltStartDone;
        public event Action OnConnectFailed;
        public event Action OnBoltShutdowned;

        /// <summary>
        /// Also true before the first start, because the state begins as Disconnected.
        /// </summary>
        public bool IsBoltShutdowned => currentConectionState == ConectionState.Disconnected;

        protected enum ConectionState
        {
            Connecting,
            Connected,
            Disconnecting,
            Disconnected
        }

        /// <summary>
        /// The token stored by StartConnection, which the client passes to BoltNetwork.Connect.
        /// </summary>
        protected IProtocolToken connectionData;
        protected ConectionState currentConectionState = ConectionState.Disconnected;

        protected Settings.NetworkMatchSettings networkMatchSettings;
        /// <summary>
        /// The pending deferred shutdown started by Shutdown, kept so StopConnection can cancel it.
        /// </summary>
        private IEnumerator shutdownRoutine; 

        [Inject]
        public virtual void Construct(Settings.NetworkMatchSettings networkMatchSettings)
        {
            this.networkMatchSettings = networkMatchSettings;
        }

        #region Public Domain

        public abstract void StartConnection(IProtocolToken connectionData);

        public virtual void StopConnection()
        {
            GameLogger.Log($"{Tag}: StopConnection");

            if (shutdownRoutine != null)
            {
                StopCoroutine(shutdownRoutine);
                shutdownRoutine = null;
            }

            // Bolt is shut down only while starting or connected. In Disconnecting or Disconnected
            // a shutdown is already under way or finished, so nothing is called.
            if (currentConectionState == ConectionState.Connecting ||
                currentConectionState == ConectionState.Connected)
            {
                BoltNetwork.ShutdownImmediate();
            }
        }

        #endregion

        #region Protected Domain

        public override void BoltStartBegin()
        {
            GameLogger.Log($"{Tag}: BoltStartBegin");

            currentConectionState = ConectionState.Connecting;

            base.BoltStartBegin();
        }

        /// <summary>
        /// The base implementation isn't called. The server override runs its setup first and then
        /// calls this method to raise OnBoltStartDone.
        /// </summary>
        public override void BoltStartDone()
        {
            GameLogger.Log($"{Tag}: BoltStartDone, is server <{BoltNetwork.IsServer}>");

            OnBoltStartDone?.Invoke();
        }

        public override void SessionListUpdated(Map<Guid, UdpSession> sessionList)
        {
            GameLogger.Log($"{Tag} Session list updated: {sessionList.Count} total sessions");
        }

        public override void ConnectRequest(UdpEndPoint endpoint, IProtocolToken token)
        {
            GameLogger.Log($"{Tag}: ConnectRequest with token <{token}>");
        }

        public override void ConnectAttempt(UdpEndPoint endpoint, IProtocolToken token)
        {
            GameLogger.Log($"{Tag}: ConnectAttempt with token <{token}>");
        }

        public override void Connected(BoltConnection connection)
        {
            currentConectionState = ConectionState.Connected;

            GameLogger.Log($"{Tag}: Connected");
        }

        public override void ConnectRefused(UdpEndPoint endpoint, IProtocolToken token)
        {
            GameLogger.Log($"{Tag}: ConnectRefused with token <{token}>");
        }

        public override void ConnectFailed(UdpEndPoint endpoint, IProtocolToken token)
        {
            GameLogger.Log($"{Tag}: ConnectFailed with token <{token}>");
        }        
        
        public override void BoltShutdownBegin(AddCallback registerDoneCallback)
        {
            GameLogger.Log($"{Tag}: BoltShutdownBegin");

            currentConectionState = ConectionState.Disconnecting;

            // Registering ShutdownCallback is what later moves the state to Disconnected. Without
            // it, IsBoltShutdowned would stay false after shutdown.
            registerDoneCallback.Invoke( ShutdownCallback );

            base.BoltShutdownBegin(registerDoneCallback);
        }

        /// <summary>
        /// The callback runs right after ShutdownImmediate returns, in the frame after this call.
        /// The client uses it to restart or to report a failure.
        /// </summary>
        protected virtual void Shutdown( Action  callback = null)
        {
            GameLogger.Log($"{Tag}: Shutdown");

            shutdownRoutine = BoltShutdown(callback);
            StartCoroutine(shutdownRoutine);
        }

        protected virtual void CallConnectFeild()
        {
            GameLogger.Log($"{Tag}: ConnectFeild");

            OnConnectFailed?.Invoke();
        }
        #endregion

        #region Private Logic

        private void ShutdownCallback()
        {
            GameLogger.Log($"{Tag}: BoltShutdownDone");

            currentConectionState = ConectionState.Disconnected;

            OnBoltShutdowned?.Invoke();
        }

        private IEnumerator BoltShutdown( Action callback)
        {
            GameLogger.Log($"{Tag}: BoltShutdown Routine");

            // Waits one frame, so the shutdown runs outside the call stack that requested it.
            yield return null;

            BoltNetwork.ShutdownImmediate();

            callback?.Invoke();
        }

        #endregion
    }
}
