using UnityEngine;
using Valdalia;
using Zenject;

namespace Host
{
    /// <summary>
    /// The dedicated server's scene: its SceneContext with the server installer, the prefab injector's installer and
    /// the settings installers, the map's border (a prefab under Scenes/Server), and MainServer, which sends the server
    /// into GameRestartingServer on its first frame.
    /// </summary>
    public static class ServerScene
    {
        public static readonly string[] SettingsInstallers =
        {
            "Installers/ServerSettingInstaller", "Installers/GeneralSettingsInstaller", "Installers/PlayerSettingInstaller",
            "Installers/LevelSettingInstaller", "Installers/NPCSettingInstaller", "Installers/NetworkingSettingInstaller",
            "Installers/BRSettingInstaller", "Installers/TrapSettingInstaller", "Installers/FoodSettingInstaller"
        };

        /// <summary>Builds the scene in the engine set up by EngineLoop.Setup; config is the JSON of the config file, or null.</summary>
        public static SceneContext Build(string config = null)
        {
            var settings = SceneAssets.Load(config, SettingsInstallers);
            var border = Object.Instantiate(Resources.Load<GameObject>("Scenes/Server/Border"));
            new GameObject(nameof(MainServer)).AddComponent<MainServer>();
            var scene = new GameObject(nameof(SceneContext));
            scene.SetActive(false);
            var context = scene.AddComponent<SceneContext>();
            context.ScriptableObjectInstallers.AddRange(settings);
            context.MonoInstallers.Add(scene.AddComponent<GameInstallerServer>());
            context.MonoInstallers.Add(scene.AddComponent<PrefabInjectorInstaller>());
            scene.SetActive(true);
            border.SetActive(true);
            return context;
        }
    }
}
