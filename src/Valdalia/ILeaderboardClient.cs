/*
 * Contract for a leaderboard source, run between Start and Terminate, that pushes the local score,
 * cell lists and player count through events.
 */
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public interface ILeaderboardClient
    {
        event Action<LeaderboardCellInfo> OnLocalScoreUpdated;

        event Action<LeaderboardCellInfo, List<LeaderboardCellInfo>> OnLeaderboardUpdated;

        event Action<int> OnPlayersCountUpdated;

        int NumberOfLeaderboardCells { get; }

        void Start();

        void Terminate();
    }
}
