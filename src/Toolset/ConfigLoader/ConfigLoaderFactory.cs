/*
 * Chooses the loader by play state: the runtime loader while the application is playing, and the
 * editor loader otherwise.
 */
using UnityEngine;

namespace Toolset.ConfigLoader
{
    public static class ConfigLoaderFactory
    {
        public static IConfigLoader Create()
        {            
            return Application.isPlaying ? new RuntimeConfigLoader() as IConfigLoader : new EditorConfigLoader() as IConfigLoader;            
        }
    }
}
