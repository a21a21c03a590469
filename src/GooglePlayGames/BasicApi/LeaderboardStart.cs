namespace GooglePlayGames.BasicApi {
    /**
     * This class defines directives for showing leaderboards with respect to the
     * sort order for the scores.
     */
    public enum LeaderboardStart {
    /**
     * Directive to order leaderboards by rank (i.e., by performance relative to
     * all other players). This is the default for
     * {@link com.google.android.gms.games.leaderboard.LeaderboardBuffer#setOrdering}
     */
    TopScores = 1,

    /**
     * Directive to order leaderboards by how they compare to the players in the
     * player"s friends circle.
     */
    PlayerCentered = 2,
	};
}
