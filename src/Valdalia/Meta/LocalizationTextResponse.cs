/*
 * Answer of MetaServer.LoadLocalizationText: a success flag and a string-keyed dictionary of texts
 * for one language.
 */
using System.Collections.Generic;

namespace Valdalia.Meta
{
    public class LocalizationTextResponse : IMetaResponse
    {
        public bool IsSuccess { get; set; }

        public Dictionary<string, string> LocalizationTextDict { get; set; }
    }
}
