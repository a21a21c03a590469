namespace GooglePlayGames.BasicApi {
    /**
     * Simple timespan enum for use in the API. Please use the specific enum defined in
     * each particular api that is utilizing this timespan.
     */
    public enum LeaderboardTimeSpan {
    /**
     * Directive to filter leaderboards to only include those with daily time spans
     * .
     */
    Daily = 1,

    /**
     * Directive to filter leaderboards to only include those with weekly time spans
     * .
     */
    Weekly = 2,

    /**
     * Directive to filter leaderboards to only include those with all-time time spans
     * .
     */
    AllTime = 3
}
}
