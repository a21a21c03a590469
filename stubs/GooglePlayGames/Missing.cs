// Stand-in for the Google Play Games plugin: only the types that the plugin fragments in src name and lack.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace GooglePlayGames.OurUtils
{
    // The fragments import this namespace but take nothing from it; a namespace exists only through a type.
    internal static class NamespaceMarker
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
