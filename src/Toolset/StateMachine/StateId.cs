/*
 * Ids of the game states: None is 0, the client states follow, and the states whose names end in
 * Server come last.
 */
namespace Toolset.StateMachine
{
	public enum StateId
	{
		None,

		Launching,
		MainMenu,
		TopPlayers,
		Wiki,
		SkinLibrary,
		GameConnection,
		BRLobby,
		Game,
		GameOver,
		GameDisconnection,
		GameReconnection,
		GameRestarting,
		LeaveGame,

		GameRestartingServer,
		GameConnectionServer,
		BRLobbyServer,
		GameServer,
		GameDisconnectionServer,
		IdleGameServer,
		WaitingForShutdownServer
	}
}
