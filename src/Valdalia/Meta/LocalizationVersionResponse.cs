/*
 * Answer of MetaServer.LoadLocalizationVersion: the language and the version string the server
 * reports.
 */
namespace Valdalia.Meta
{
    public class LocalizationVersionResponse : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public string Language { get; set; }

        public string Version { get; set; }
    }
}
