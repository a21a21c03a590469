/*
 * Writes and reads string-to-string localization dictionaries by file name.
 */
using System.Collections.Generic;

namespace Valdalia.Localization
{
    internal interface ILocalizationFileIO
    {
        void Write(string fileName, Dictionary<string, string> localizationDict);

        Dictionary<string, string> Read(string fileName);
    }
}
