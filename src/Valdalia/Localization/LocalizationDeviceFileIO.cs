using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;

using UnityEngine;

namespace Valdalia.Localization
{
    /// <summary>
    /// Default realisation of interface for read and write localizations
    /// </summary>
    internal class LocalizationDeviceFileIO : ILocalizationFileIO
    {
        /// <summary>
        /// Prefix for log messages from this class.
        /// </summary>
        private const string Tag = "LocalizationDeviceFileIO";
        private readonly string defaultLocalizationFilePath;

        /// <summary>
        /// Create new LocalizationDeviceFileIO
        /// </summary>
        /// <param name="defaultLocalizationFilePath">Path to asset inside the Resources folder. If this asset not found in device, we will be used it.</param>
        private LocalizationDeviceFileIO(string defaultLocalizationFilePath)
        {
            this.defaultLocalizationFilePath = defaultLocalizationFilePath;
        }

        public static ILocalizationFileIO Create(string defaultLocalizationFilePath)
        {
            return new LocalizationDeviceFileIO(defaultLocalizationFilePath);
        }

        /// <summary>
        /// Rewrite current localization file or create new if it not exist
        /// </summary>
        /// <param name="fileName">File name in internal file system</param>
        /// <param name="localizationDict">Localization dictionary</param>
        public void Write(string fileName, Dictionary<string, string> localizationDict)
        {
            var path = GetCorrectPath(fileName);

            SaveFile(path, localizationDict);
        }

        /// <summary>
        /// Try to load existing localization file. If file not exist, we will try to load file from default path. 
        /// Default asset path write in constructor
        /// </summary>
        /// <param name="fileName">File name in internal file system</param>
        /// <returns>Dictionary localization format of file</returns>
        public Dictionary<string, string> Read(string fileName)
        {
            var path = GetCorrectPath(fileName);

            if (!IsFileExist(path))
            {
                // No saved file yet: fall back to the bundled Resources asset and copy it to the
                // device, so later reads go to the saved file.
                var resultDict = GetDictFormDefaultAsset();
                if (resultDict != null)
                {
                    SaveFile(path, resultDict);
                    return resultDict;
                }

                // Null is returned when neither the device file nor the bundled asset exists;
                // callers receive it unchanged.
                Debug.LogError($"{Tag}, Can't load resource by path <{defaultLocalizationFilePath}>! Check if file is exist or path is correct!");
                return null;
            }

            return LoadFile(path);
        }

        private bool IsFileExist(string path)
        {
            return File.Exists(path);
        }

        private Dictionary<string, string> GetDictFormDefaultAsset()
        {
            // Resources paths are relative to a Resources folder and have no extension, e.g.
            // "Localization/LocalizationText".
            var asset = Resources.Load<TextAsset>(defaultLocalizationFilePath);

            if (asset == null)
            {
                return null;
            }

            return Parser.Deserialize<Dictionary<string, string>>(asset.text);
        }

        private void SaveFile(string path, Dictionary<string, string> localizationDict)
        {
            var json = Parser.Serialize(localizationDict);

            // The writer overwrites an existing file or creates a new one; disposing it at the end
            // of the block also closes it.
            using (var streamWriter = new StreamWriter(path))
            {
                streamWriter.Write(json);
                streamWriter.Close();
            }
        }

        private Dictionary<string, string> LoadFile(string path)
        {
            // Existence is checked again here, so a file removed after the check in Read yields
            // null rather than an exception.
            if (File.Exists(path))
            {
                var dataAsJson = File.ReadAllText(path);
                return Parser.Deserialize<Dictionary<string, string>>(dataAsJson);
            }

            return null;
        }

        private string GetCorrectPath(string fileName)
        {
            // Files live under Application.persistentDataPath, which keeps them between app
            // launches.
            return Path.Combine(Application.persistentDataPath, fileName);
        }

        private static class Parser
        {
            public static string Serialize(Dictionary<string, string> dict)
            {
                // Indented output makes the saved file readable by hand; the reader does not
                // depend on the layout.
                return JsonConvert.SerializeObject(dict, Formatting.Indented);
            }

            public static T Deserialize<T>(string json)
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
        }
    }
}
