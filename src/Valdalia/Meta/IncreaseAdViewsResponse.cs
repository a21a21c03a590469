/*
 * Answer of MetaServer.IncreaseAdViews, which carries only the success flag.
 */
namespace Valdalia.Meta
{
    public class IncreaseAdViewsResponse : IMetaResponse
    {
        public bool IsSuccess { get; set; }
    }
}
