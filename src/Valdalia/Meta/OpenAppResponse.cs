/*
 * Answer of MetaServer.LoadOpenAppNumber: a success flag and the app-open count.
 */
namespace Valdalia.Meta
{
    public class OpenAppResponse : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public int AppOpenCount { get; set; }
    }
}
