namespace GooglePlayGames.BasicApi {
    /**
     * This class defines the types of collections available to a leaderboard.
     */
    public enum LeaderboardCollection {
        /*
         * Directive to filter leaderboards to only include those in the public
         * collection.
         */
        Public=1,

        /*
         * Directive to filter leaderboards to only include those in the social
         * collection. This is the default for
         * {@link com.google.android.gms.games.leaderboard.LeaderboardBuffer#filterByCollection}.
         */
        Social=2
    };
}
