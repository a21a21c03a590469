using Com.Google.Android.Gms.Common.Api;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Com.Google.Android.Gms.Games.Stats {
/// <summary>
/// A Java-style interface: arg_GoogleApiClient_1 is the googleApiClient and arg_bool_2 is the
/// forceReload flag described below.
/// </summary>
public interface Stats
{
    /**
* Retrieves the player"s own stats. If the player has played before, this will be non-null and
* the appropriate stats will be set. If the player has never played before, this result will be
* successful, but calls to PlayerStats will return null.
*
* <p class="note">In general, player stats are collected server-side from data collected during
* gameplay. This means that player stats are <b>not</b> guaranteed to be up to date, and some
* processing may still be performed after the scores and achievements are posted client-side.
* Thus, this method should be used when a 100%-accurate data set of the player"s own stats is
* not required.
*
* <p class="note">if you do require a complete data set, it is recommended that you implement
* the {@link com.google.android.gms.games.Player#PLAYER_STATS Player Stats}
* capability in your data collection servers, and calculate the player stats from the
* authoritative data.
*
* @param googleApiClient GoogleApiClient to use for request
* @param forceReload forces a reload of the stats of the player.
*               <p class="note">TRUE will force data to be fetched from server and ignore cache.
*     Please use this flag judiciously.</p>
* @return The stats of the player, if the player has played.
*/
    PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats (GoogleApiClient arg_GoogleApiClient_1,bool arg_bool_2);
}
}

namespace Com.Google.Android.Gms.Games.Stats {
    /// <summary>
    /// For a player who has never played, loading succeeds but the stats can be null, as the
    /// loadPlayerStats note says. getStatus comes from Result.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result {
        /**
         * Gets the stats for the player that loaded them.
         *
         * @return The PlayerStats object for the player.
         */
        PlayerStats getPlayerStats();
    }
}
