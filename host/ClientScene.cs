using System.Linq;
using UnityEngine;
using Valdalia;
using Zenject;

namespace Host
{
    /// <summary>
    /// The client's scene: its SceneContext with the client installer, the injector installers and the settings
    /// installers; the cameras, the arena and the sound and debug objects that the code looks up or injects; and Main,
    /// which sends the client into Launching on its first frame. The scene objects are prefabs under Scenes/Client.
    /// </summary>
    public static class ClientScene
    {
        public static readonly string[] SettingsInstallers =
        {
            "Installers/ClientSettingInstaller", "Installers/ClientServicesInstaller", "Installers/UISettingInstaller",
            "Installers/GeneralSettingsInstaller", "Installers/PlayerSettingInstaller", "Installers/LevelSettingInstaller",
            "Installers/NetworkingSettingInstaller", "Installers/BRSettingInstaller", "Installers/BushSettingInstaller",
            "Installers/TrapSettingInstaller", "Installers/FoodSettingInstaller"
        };

        /// <summary>The cameras are awake when the container is built (the main canvas looks its camera up); the rest wake after their injection.</summary>
        private static readonly string[] SceneObjects =
        {
            "UICamera", "MainCamera", "Background", "BRZoneManagerClient", "BRZoneDrawer", "BRCameraLineDrawer", "SoundManager", "DebugGUI", "Main"
        };

        /// <summary>Builds the scene in the engine set up by EngineLoop.Setup; config is the JSON of the config file, or null.</summary>
        public static SceneContext Build(string config = null)
        {
            var settings = SceneAssets.Load(config, SettingsInstallers);
            var objects = SceneObjects.Select(name => Object.Instantiate(Resources.Load<GameObject>("Scenes/Client/" + name))).ToList();
            T Find<T>() => objects.Select(o => o.GetComponent<T>()).First(c => c != null);

            var scene = new GameObject(nameof(SceneContext));
            scene.SetActive(false);
            var context = scene.AddComponent<SceneContext>();
            context.ScriptableObjectInstallers.AddRange(settings);
            context.MonoInstallers.Add(scene.AddComponent<GameInstallerClient>());
            context.MonoInstallers.Add(scene.AddComponent<PrefabInjectorInstaller>());
            context.MonoInstallers.Add(scene.AddComponent<ActionInjectorInstaller>());
            context.Container.BindInstance(Find<MultiTargetPlayerCamera>());
            context.Container.BindInstance(Find<Background>());
            context.Container.BindInstance(Find<BRZoneManagerClient>());
            context.Container.BindInstance(Find<BRZoneDrawer>());
            scene.SetActive(true);
            objects.ForEach(o => o.SetActive(true));
            return context;
        }
    }
}
