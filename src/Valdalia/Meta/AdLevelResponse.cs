/*
 * Answer of MetaServer.LoadAdLevel: a success flag and the ad level.
 */
namespace Valdalia.Meta
{
    public class AdLevelResponse : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public int AdLevel { get; set; }
    }
}
