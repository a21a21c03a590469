/*
 * Registers this game's custom protocol token types with Bolt as networking starts, and logs
 * server shutdown.
 */
using Bolt;
using UnityEngine;

namespace Valdalia
{
    public class NetworkCallbacks : GlobalEventListener, INetworkCallbacks
    {
        private const string Tag = "NetworkCallbacks";

        /// <summary>
        /// Registering at start-begin makes these tokens known before any connection request or
        /// disconnect carries them.
        /// </summary>
        public override void BoltStartBegin()
        {
            GameLogger.Log($"NetworkCallbacks, {nameof(BoltStartBegin)}");

            BoltNetwork.RegisterTokenClass<UserToken>();
            BoltNetwork.RegisterTokenClass<ServerRoomToken>();
            BoltNetwork.RegisterTokenClass<PlayerBodyToken>();
            BoltNetwork.RegisterTokenClass<FoodInitProtocolToken>();
            BoltNetwork.RegisterTokenClass<GameDisconnectionToken>();
        }

        public override void BoltShutdownBegin(AddCallback registerDoneCallback)
        {
            BoltConsole.Write($"Warning! > Server Shutting Down...", Color.magenta);
        }
    }
}
