/*
 * Event data naming the current, previous and next leaderboards. TopPlayersLeaderboardLoader
 * raises it before it sends the cell data.
 */
using System;

namespace Valdalia
{
	public class TopPlayersLeaderboardEventArgs : EventArgs
	{
		public string CurrentLeaderboardName { get; }
		public string PreviouseLeaderboardName { get; }
		public string NextLeaderboardName { get; }

		public TopPlayersLeaderboardEventArgs(string currentLeaderboardName, string previouseLeaderboardName, string nextLeaderboardName)
		{
			CurrentLeaderboardName = currentLeaderboardName;
			PreviouseLeaderboardName = previouseLeaderboardName;
			NextLeaderboardName = nextLeaderboardName;
		}
	}
}
