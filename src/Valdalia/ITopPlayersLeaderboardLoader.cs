/*
 * Loads the first, previous or next top-player leaderboard, resets, and raises events for each
 * loaded board and for its cells.
 */
using System;
using Valdalia.Meta;

namespace Valdalia
{
    public interface ITopPlayersLeaderboardLoader
    {
        void LoadFirstLeaderboard();
        
        void LoadPreviouseLeaderboard();

        void LoadNextLeaderboard();

        void Reset();

        event EventHandler<TopPlayersLeaderboardEventArgs> OnLeaderboardLoaded;
        
        event Action<TopPlayer[]> OnCellsLoaded;
    }
}
