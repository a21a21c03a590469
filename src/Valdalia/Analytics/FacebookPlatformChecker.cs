using UnityEngine;

namespace Valdalia.Analytics
{
    /// <summary>
    /// The Facebook SDK serves only the mobile platforms; elsewhere its calls are skipped.
    /// </summary>
    public static class FacebookPlatformChecker
    {
        public static bool IsTargetPlatform =>
            Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }
}
