using Toolset.ConfigLoader;

namespace Tests
{
    /// <summary>The client's scene as the start builds it, driven through the device commands with simulated frames.</summary>
    internal static class ClientWorld
    {
        /// <summary>Builds the scene on the shipped data and the device folder, its meta-server URIs at the port, and steps to the main menu.</summary>
        public static SceneContext Boot(string device, int metaServerPort)
        {
            EngineLoop.Setup(Program.ResourcesPath(), device);
            Resources.Load<MetaServerSettings>("Settings/MetaServerSettings");
            var scene = ClientScene.Build(TestMetaServer.PointedAt(
                ConfigLoaderFactory.Create().GetConfig<ConfigAssetAttribute, ConfigFieldAttribute>(), metaServerPort));
            StepUntil(() => Screen().StartsWith("StartMenuScreenView"), Screen);
            return scene;
        }

        /// <summary>Runs a device command, then a few frames (the state changes, the closed screens go).</summary>
        public static void Do(string command)
        {
            DeviceCommands.Run(command, Console.Out);
            EngineLoop.Step(5);
        }

        /// <summary>The shown screens, as the device's dump command writes them.</summary>
        public static string Screen()
        {
            var output = new StringWriter();
            DeviceCommands.Run("dump", output);
            return output.ToString();
        }
    }
}
