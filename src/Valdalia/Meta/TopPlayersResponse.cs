/*
 * Answer of MetaServer.LoadTopPlayers; TopPlayers stays null when the request failed.
 */
namespace Valdalia.Meta
{
    public class TopPlayersResponse : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public TopPlayer[] TopPlayers { get; set; }
    }
}
