using System;
using System.Collections.Generic;

namespace Valdalia.Localization
{
    /// <summary>
    /// Store of all localization elements in localization dictionary
    /// </summary>
    public class LocalizationDataBase
    {
        /// <summary>
        /// Reserved entries in the same dictionary give the localization version and language.
        /// </summary>
        private const string LocalizationVersionKey = "version";
        private const string LocalizationLanguageKey = "language";
        /// <summary>
        /// Returned for any key that is missing, so missing keys show up as "NaN" on screen rather
        /// than throwing.
        /// </summary>
        private const string NanKeyString = "NaN";
        public static LocalizationDataBase Instance => lazyInstance.Value;

        /// <summary>
        /// Lazy builds the single instance on first access in a thread-safe way.
        /// </summary>
        private static readonly Lazy<LocalizationDataBase> lazyInstance = new Lazy<LocalizationDataBase>(() =>
        {
            return new LocalizationDataBase();
        });

        private Dictionary<string, string> localizationDict;
        public string Version => GetValueByKey(LocalizationVersionKey);
        public string Language => GetValueByKey(LocalizationLanguageKey);

        private LocalizationDataBase()
        {
            localizationDict = new Dictionary<string, string>();
        }

        /// <summary>
        /// Get string value from localization dictionary in cashed state or loads a specific from provider 
        /// </summary>
        /// <param name="key">Unique key from dictionary</param>
        /// <returns>Localised string value</returns>
        public string GetValueByKey(string key)
        {
            // Null or empty keys give an empty string instead of the "NaN" marker.
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            if (localizationDict.ContainsKey(key))
            {
                return GetFormattedText(localizationDict[key]);
            }

            return NanKeyString;
        }

        /// <summary>
        /// Set localization values collection
        /// </summary>
        /// <param name="localizationDict">Dictionary with localized values</param>
        public void SetLocalizationBase(Dictionary<string, string> localizationDict)
        {
            // The passed dictionary is stored by reference, so later changes to it by the caller
            // are seen here; a null argument makes later lookups throw.
            this.localizationDict = localizationDict;
        }

        private string GetFormattedText(string text)
        {
            // Stored text holds a backslash and "n" as two characters; this turns them into real
            // line breaks, e.g. "A\\nB" becomes two lines.
            return text.Replace("\\n", "\n");
        }
    }
}
