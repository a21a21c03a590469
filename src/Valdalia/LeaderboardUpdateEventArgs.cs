/*
 * Carries one leaderboard broadcast to the client as parallel arrays, where index i holds place i
 * + 1, plus the server's alive player count.
 */
namespace Valdalia
{
    public struct LeaderboardUpdateEventArgs
    {
        public string[] Names { get; }
        public float[] Scores { get; }
        public int[] PlayerIds { get; }
        public int TotalPlayersCount { get; }

        public LeaderboardUpdateEventArgs(string[] names, float[] scores, int[] playerIds, int totalPlayersCount)
        {
            Names = names;
            Scores = scores;
            PlayerIds = playerIds;
            TotalPlayersCount = totalPlayersCount;
        }
    }
}
