/*
 * Mutable value type for one leaderboard row; because it is a struct, the setters change only the
 * copy they are called on, so callers must store that copy back.
 */
namespace Valdalia
{
    public struct LeaderboardCellInfo
    {
        public int Position { get; private set; }
        public string Name { get; private set; }
        public float Score { get; private set; }
        public int PlayerId { get; private set; }

        public LeaderboardCellInfo(string name)
        {
            Name = name;
            Position = 0;
            Score = 0;
            // -1 marks "no player", the same id the server sends for an empty place.
            PlayerId = -1;
        }

        public void SetPosition(int position)
        {
            Position = position;
        }

        public void SetName(string name)
        {
            Name = name;
        }

        public void SetScore(float score)
        {
            Score = score;
        }

        public void SetPlayerId(int playerId)
        {
            PlayerId = playerId;
        }
    }
}
