/*
 * Opens a fixed store-page address with the platform's URL handler so the user can get a newer
 * build.
 */
namespace Valdalia
{
    using UnityEngine;

    public class BuildVersionUpdater : IBuildVersionUpdater
    {
        private const string UpdateVersionUrl =
            "https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID";

        public void UpdateBuildVersion()
        {
            Application.OpenURL(UpdateVersionUrl);
        }
    }
}
