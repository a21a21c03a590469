// Stand-in for the Unity engine: Application, facts about the running program.
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// These values are fixed here; Unity reports the build's version, the system language and
        /// the real reachability.
        /// </summary>
        public static string version => "1.0";
        public static bool isPlaying => true;
        public static string persistentDataPath { get; internal set; } = ".";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        /// <summary>Ends the frame loop after the current frame.</summary>
        public static void Quit()
        {
            Debug.Log("[Application] quit");
            EngineLoop.Quitting = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs; unlike Unity, no URL is opened.
            Debug.Log("[Application] would open " + url);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English = 10
    }
}
