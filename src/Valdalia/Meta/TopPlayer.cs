/*
 * One row of TopPlayersResponse: a name, a score, and whether the row is the local player.
 */
namespace Valdalia.Meta
{
    public class TopPlayer
    {
        public string PlayerName { get; set; }

        public int Score { get; set; }

        public bool IsLocal { get; set; }
    }
}
