/*
 * Connects the localization database singleton to a device file named "Localization". Prepare
 * loads that file, or the bundled Resources asset when the file is missing, into the database.
 * SetLocalizationText saves a new dictionary to the file and then installs it in memory. Language
 * and Version are read from the database's own keys.
 */
using System.Collections.Generic;

namespace Valdalia.Localization
{
    public class LocalizationSystem : ILocalizationSystem
    {
        private const string DefaultLocalizationFilePath = "Localization/LocalizationText";
        private const string NewLocalizationFileName = "Localization";


        private readonly ILocalizationFileIO localizationFileIo;

        public string Language => LocalizationDataBase.Instance.Language;

        public string Version => LocalizationDataBase.Instance.Version;

        public LocalizationSystem()
        {
            localizationFileIo = LocalizationDeviceFileIO.Create(DefaultLocalizationFilePath);
        }

        /// <summary>
        /// Method for forcibly loading localization file from disk
        /// </summary>
        public void Prepare()
        {
            // Read copies the bundled asset to the device file when that file is missing; if
            // neither exists it returns null and the database receives null.
            var localizationDict = localizationFileIo.Read(NewLocalizationFileName);
            LocalizationDataBase.Instance.SetLocalizationBase(localizationDict);
        }

        /// <summary>
        /// Method for overwriting the current localization and storing it to disk.
        /// <param name="localizationDict">Key-value localization</param>
        /// </summary>
        public void SetLocalizationText(Dictionary<string, string> localizationDict)
        {
            // Disk is written first, so an exception from Write leaves the in-memory dictionary
            // unchanged.
            localizationFileIo.Write(NewLocalizationFileName, localizationDict);
            LocalizationDataBase.Instance.SetLocalizationBase(localizationDict);
        }
    }
}
