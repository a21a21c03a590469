/*
 * Defines the client's state graph for BaseStateMap: a dictionary that maps 13 StateIds to lambdas
 * calling Create on injected factories, and a set of 25 allowed from-to pairs. The lambdas defer
 * building, so no state object exists when the map is made. StateId.None appears only as a source,
 * and it leads to Launching. Launching has no other incoming pair, so it is entered once. Adding a
 * state needs a factory entry and transitions both into and out of it.
 */
using System.Collections.Generic;
using Toolset.StateMachine;

namespace Valdalia
{
    /// <summary>
    /// The client's states and every transition that a state asks for with GoTo, starting from
    /// the default StateId that the state machine holds before its first state.
    /// </summary>
    public class StateMapClient : BaseStateMap
    {
        /// <summary>
        /// Traced through the set, the three menu screens return only to MainMenu, although
        /// SkinLibrary can also start a connection. A match runs GameConnection, BRLobby, Game, and
        /// the first two can fall back to GameDisconnection. Game never reaches GameDisconnection
        /// directly, only through GameOver, LeaveGame or GameReconnection, and GameReconnection can
        /// also resume Game. GameRestarting skips disconnection and goes straight back to
        /// GameConnection. Every route from a match to MainMenu passes through GameDisconnection,
        /// which can also start a new GameConnection.
        /// </summary>
        public StateMapClient(
            BaseState<LaunchingState>.Factory launchingStateFactory,
            BaseState<StartMenuState>.Factory startMenuStateFactory,
            BaseState<TopPlayersState>.Factory topPlayersStateFactory,
            BaseState<WikiState>.Factory wikiStateFactory,
            BaseState<SkinLibraryState>.Factory skinLibraryStateFactory,
            BaseState<GameConnectionState>.Factory gameConnectionStateFactory,
            BaseState<BRLobbyState>.Factory brLobbyStateFactory,
            BaseState<GameState>.Factory gameStateFactory,
            BaseState<GameOverState>.Factory gameOverStateFactory,
            BaseState<GameDisconnectionState>.Factory gameDisconnectionStateFactory,
            BaseState<GameReconnectionState>.Factory gameReconnectionStateFactory,
            BaseState<GameRestartingState>.Factory gameRestartingStateFactory,
            BaseState<LeaveGameState>.Factory leaveGameStateFactory)
            : base(new Dictionary<StateId, StateFactory>
                {
                    { StateId.Launching, () => launchingStateFactory.Create() },
                    { StateId.MainMenu, () => startMenuStateFactory.Create() },
                    { StateId.TopPlayers, () => topPlayersStateFactory.Create() },
                    { StateId.Wiki, () => wikiStateFactory.Create() },
                    { StateId.SkinLibrary, () => skinLibraryStateFactory.Create() },
                    { StateId.GameConnection, () => gameConnectionStateFactory.Create() },
                    { StateId.BRLobby, () => brLobbyStateFactory.Create() },
                    { StateId.Game, () => gameStateFactory.Create() },
                    { StateId.GameOver, () => gameOverStateFactory.Create() },
                    { StateId.GameDisconnection, () => gameDisconnectionStateFactory.Create() },
                    { StateId.GameReconnection, () => gameReconnectionStateFactory.Create() },
                    { StateId.GameRestarting, () => gameRestartingStateFactory.Create() },
                    { StateId.LeaveGame, () => leaveGameStateFactory.Create() }
                },
                new HashSet<StateTransition>
                {
                    new StateTransition(StateId.None, StateId.Launching),
                    new StateTransition(StateId.Launching, StateId.MainMenu),
                    new StateTransition(StateId.MainMenu, StateId.TopPlayers),
                    new StateTransition(StateId.MainMenu, StateId.Wiki),
                    new StateTransition(StateId.MainMenu, StateId.SkinLibrary),
                    new StateTransition(StateId.MainMenu, StateId.GameConnection),
                    new StateTransition(StateId.TopPlayers, StateId.MainMenu),
                    new StateTransition(StateId.Wiki, StateId.MainMenu),
                    new StateTransition(StateId.SkinLibrary, StateId.MainMenu),
                    new StateTransition(StateId.SkinLibrary, StateId.GameConnection),
                    new StateTransition(StateId.GameConnection, StateId.BRLobby),
                    new StateTransition(StateId.GameConnection, StateId.GameDisconnection),
                    new StateTransition(StateId.BRLobby, StateId.Game),
                    new StateTransition(StateId.BRLobby, StateId.GameDisconnection),
                    new StateTransition(StateId.Game, StateId.GameOver),
                    new StateTransition(StateId.Game, StateId.GameRestarting),
                    new StateTransition(StateId.Game, StateId.GameReconnection),
                    new StateTransition(StateId.Game, StateId.LeaveGame),
                    new StateTransition(StateId.GameOver, StateId.GameDisconnection),
                    new StateTransition(StateId.GameReconnection, StateId.Game),
                    new StateTransition(StateId.GameReconnection, StateId.GameDisconnection),
                    new StateTransition(StateId.GameRestarting, StateId.GameConnection),
                    new StateTransition(StateId.LeaveGame, StateId.GameDisconnection),
                    new StateTransition(StateId.GameDisconnection, StateId.MainMenu),
                    // The "game not found" popup's OK starts a new connection from the
                    // disconnection that GameConnectionState has already gone to.
                    new StateTransition(StateId.GameDisconnection, StateId.GameConnection)
                })
        {
        }
    }
}
