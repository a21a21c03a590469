/*
 * Holds the player count of one match, set when GameStatistics starts it.
 */
namespace Valdalia
{
    public class BRMatchData
    {
        public int TotalPlayersInGame { get; private set; }

        public void SetTotalPlayersInGame(int totalPlayersInGame)
        {
            TotalPlayersInGame = totalPlayersInGame;
        }
    }
}
