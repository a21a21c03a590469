/*
 * Contract for the leaderboard display: sized once with a cell count, then fed the local entry,
 * the cell list and the player total.
 */
using System.Collections.Generic;

namespace Valdalia
{
    public interface ILeaderboardView
    {
        void InitializeLeaderboard(int numberOfCells);

        void SetLocalScore(LeaderboardCellInfo localPlayerCellInfo);

        void SetLeaderboardCells(LeaderboardCellInfo localPlayerCellInfo, List<LeaderboardCellInfo> leaderboardCellInfos);

        void SetTotalPlayersCount(int playersCount);
    }
}
