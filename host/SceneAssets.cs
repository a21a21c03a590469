using System.Collections.Generic;
using System.Linq;
using Toolset.ConfigLoader;
using UnityEngine;
using Zenject;

namespace Host
{
    /// <summary>
    /// What Unity has done before a scene's objects wake: the scene's installer assets are loaded with every asset
    /// they refer to, and the optional JSON config is applied over them by the game's config loader.
    /// </summary>
    public static class SceneAssets
    {
        public static List<ScriptableObjectInstaller> Load(string config, params string[] installerPaths)
        {
            var installers = installerPaths.Select(path => Resources.Load<ScriptableObjectInstaller>(path)).ToList();
            if (config != null)
                ConfigLoaderFactory.Create().SetConfig<ConfigAssetAttribute, ConfigFieldAttribute>(config);
            return installers;
        }
    }
}
