/*
 * Localization contract: it prepares data, exposes the language and version, and replaces the text
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace Valdalia.Localization
{
    public interface ILocalizationSystem
    {
        void Prepare();

        string Language { get; }
        
        string Version { get; }
        
        void SetLocalizationText(Dictionary<string, string> localizationDict);

    }
}
