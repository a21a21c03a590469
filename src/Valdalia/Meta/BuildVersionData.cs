/*
 * Answer of MetaServer.CheckBuildVersions: client and server version strings and an array of
 * staged versions.
 */
namespace Valdalia.Meta
{
    public class BuildVersionData : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public string ClientVersion { get; set; }

        public string ServerVersion { get; set; }

        public string[] StagedVersions { get; set; }
    }
}
