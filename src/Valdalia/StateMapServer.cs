/*
 * Defines the server's state graph: seven StateIds mapped to lambdas that call Create on injected
 * factories, and eight allowed transitions. Every server id differs from the client map's ids.
 * StateId.None, the starting value, leads only to GameRestartingServer.
 */
using System.Collections.Generic;
using Toolset.StateMachine;

namespace Valdalia
{
    /// <summary>
    /// The server's states and every transition that a state asks for with GoTo, starting from
    /// the default StateId that the state machine holds before its first state.
    /// </summary>
    public class StateMapServer : BaseStateMap
    {
        /// <summary>
        /// Traced, the graph is a loop: GameRestarting, Connection, BRLobby, Game, Disconnection,
        /// and back to GameRestarting. From GameRestarting the server may instead enter
        /// IdleGameServer or WaitingForShutdownServer, and no transition in this map leaves either
        /// of them. The gameRestartStateFactory parameter builds the state for
        /// GameRestartingServer.
        /// </summary>
        public StateMapServer(
            BaseState<GameRestartStateServer>.Factory gameRestartStateFactory,
            BaseState<ConnectionStateServer>.Factory connectionStateFactory,
            BaseState<BRLobbyStateServer>.Factory brLobbyStateFactory,
            BaseState<GameStateServer>.Factory gameStateFactory,
            BaseState<GameDisconnectionStateServer>.Factory gameDisconnectionStateFactory,
            BaseState<IdleGameStateServer>.Factory idleGameStateFactory,
            BaseState<WaitingForShutdownStateServer>.Factory waitingForShutdownStateFactory)
            : base(new Dictionary<StateId, StateFactory>
                {
                    { StateId.GameRestartingServer, () => gameRestartStateFactory.Create() },
                    { StateId.GameConnectionServer, () => connectionStateFactory.Create() },
                    { StateId.BRLobbyServer, () => brLobbyStateFactory.Create() },
                    { StateId.GameServer, () => gameStateFactory.Create() },
                    { StateId.GameDisconnectionServer, () => gameDisconnectionStateFactory.Create() },
                    { StateId.IdleGameServer, () => idleGameStateFactory.Create() },
                    { StateId.WaitingForShutdownServer, () => waitingForShutdownStateFactory.Create() }
                },
                new HashSet<StateTransition>
                {
                    new StateTransition(StateId.None, StateId.GameRestartingServer),
                    new StateTransition(StateId.GameRestartingServer, StateId.GameConnectionServer),
                    new StateTransition(StateId.GameRestartingServer, StateId.IdleGameServer),
                    new StateTransition(StateId.GameRestartingServer, StateId.WaitingForShutdownServer),
                    new StateTransition(StateId.GameConnectionServer, StateId.BRLobbyServer),
                    new StateTransition(StateId.BRLobbyServer, StateId.GameServer),
                    new StateTransition(StateId.GameServer, StateId.GameDisconnectionServer),
                    new StateTransition(StateId.GameDisconnectionServer, StateId.GameRestartingServer)
                })
        {
        }
    }
}
