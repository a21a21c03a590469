/*
 * Base for states that tear down a session. On entry it subscribes to the launcher's shutdown
 * event, asks the launcher to stop its connection and starts Unity's unloading of unused assets.
 * Two flags track these independent actions, and whichever finishes second triggers
 * OnDisconnectionActionsDone, which each subclass implements to pick the next state.
 */
using Valdalia.Networking;
using Toolset.StateMachine;
using UnityEngine;

namespace Valdalia
{
    public abstract class BaseGameDisconnectionState<T> : BaseState<T>
    {
        private readonly INetworkLauncher networkLauncher;
        /// <summary>
        /// Set either by the launcher's shutdown event or, in ShutdownBolt, when the launcher
        /// already reports itself shut down; completion needs both flags true.
        /// </summary>
        private bool isBoltShutdowned;
        private bool isUnusedAssetsUnloaded;
        
        protected abstract void OnDisconnectionActionsDone();

        public BaseGameDisconnectionState(INetworkLauncher networkLauncher)
        {
            this.networkLauncher = networkLauncher;
        }

        protected override void StartState()
        {
            networkLauncher.OnBoltShutdowned += NetworkLauncher_OnBoltShutdowned;
            PerformDisconnectionActions();
        }
        
        protected override void StopState()
        {
            networkLauncher.OnBoltShutdowned -= NetworkLauncher_OnBoltShutdowned;
        }

        private void PerformDisconnectionActions()
        {
            ShutdownBolt();
            Resources.UnloadUnusedAssets().completed += UnloadUnusedAssetsDone;
        }
        
        private void ShutdownBolt()
        { 
            // When the launcher is already down, the flag is set here so that the asset unload
            // callback alone can finish the state.
            if (networkLauncher.IsBoltShutdowned)
            {
                isBoltShutdowned = true;
            }

            networkLauncher.StopConnection();
        }
        
        private void UnloadUnusedAssetsDone(AsyncOperation asyncOperation)
        {
            isUnusedAssetsUnloaded = true;
            CheckAllDisconnectionActionsDone();
        }

        private void CheckAllDisconnectionActionsDone()
        {
            if (isUnusedAssetsUnloaded && isBoltShutdowned)
            {
                OnDisconnectionActionsDone();
            }
        }
        
        private void NetworkLauncher_OnBoltShutdowned()
        {
            isBoltShutdowned = true;
            CheckAllDisconnectionActionsDone();
        }
    }
}
