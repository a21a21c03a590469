/*
 * Periods a top-player list covers: daily, weekly or total.
 */
namespace Valdalia.Meta
{
    public enum TopPlayersType
    {
        Daily,
        Weekly,
        Total
    }
}
