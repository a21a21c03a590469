/*
 * Writes two settings assets as JSON into a temporary Settings folder, points the engine's
 * resources at that folder and loads both, then drives the config loader made by
 * ConfigLoaderFactory with the ConfigAssetAttribute and ConfigFieldAttribute pair. Config keys
 * such as MetaServerCheckVersionUri or BuildSettingsIsRelease name one field of one loaded asset.
 * The asserts read the instances loaded in the constructor, so a config applied by a fresh loader
 * has to reach those same objects.
 */
using Toolset.ConfigLoader;

namespace Tests
{
    /// <summary>
    /// A JSON config applied through the game's config loader to the loaded settings assets.
    /// </summary>
    public sealed class ConfigLoaderTests : IDisposable
    {
        /// <summary>
        /// These tests start no server, so both URIs are only compared as text.
        /// </summary>
        private const string CheckVersionUri = "http://127.0.0.1:8790/version";
        private const string AchievementUri = "http://127.0.0.1:8790/user/data";

        private readonly string folder = Directory.CreateTempSubdirectory("config-tests").FullName;
        private readonly MetaServerSettings metaServerSettings;
        private readonly BuildSettings buildSettings;

        public ConfigLoaderTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Settings"));
            File.WriteAllText(Path.Combine(folder, "Settings", "MetaServerSettings.json"),
                new JObject { ["headerPrivateKey"] = "key", ["checkVersionUri"] = CheckVersionUri, ["achievementUri"] = AchievementUri }.ToString());
            // IsRelease starts false so that the true given by SetConfig is a visible change, and
            // so the malformed test can see it stayed false.
            File.WriteAllText(Path.Combine(folder, "Settings", "BuildSettings.json"), "{ \"isRelease\": false }");
            // The first argument is the resources root that Resources.Load reads
            // Settings/MetaServerSettings.json from.
            EngineLoop.Setup(folder, folder);
            metaServerSettings = Resources.Load<MetaServerSettings>("Settings/MetaServerSettings");
            buildSettings = Resources.Load<BuildSettings>("Settings/BuildSettings");
        }

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void ConfigChangesOnlyTheFieldsItNamesAndIsGivenBack()
        {
            var loader = ConfigLoaderFactory.Create();

            // OtherKey names no field: the call still applies the other two keys, and GetConfig
            // does not give it back.
            loader.SetConfig<ConfigAssetAttribute, ConfigFieldAttribute>(
                "{ \"MetaServerCheckVersionUri\": \"http://127.0.0.1:9000/version\", \"BuildSettingsIsRelease\": true, \"OtherKey\": 1 }");

            Assert.Equal("http://127.0.0.1:9000/version", metaServerSettings.CheckVersionUri);
            Assert.True(buildSettings.IsRelease);
            // AchievementUri and HeaderPrivateKey are not in the config, so they keep the file's
            // values.
            Assert.Equal(AchievementUri, metaServerSettings.AchievementUri);
            Assert.Equal("key", metaServerSettings.HeaderPrivateKey);

            // GetConfig returns changed and unchanged fields alike, so MetaServerAchievementUri
            // comes back with its file value.
            var config = JObject.Parse(loader.GetConfig<ConfigAssetAttribute, ConfigFieldAttribute>());
            Assert.Equal("http://127.0.0.1:9000/version", (string)config["MetaServerCheckVersionUri"]);
            Assert.Equal(AchievementUri, (string)config["MetaServerAchievementUri"]);
            Assert.True((bool)config["BuildSettingsIsRelease"]);
            Assert.Null(config["OtherKey"]);
        }

        [Fact]
        public void MalformedConfigChangesNothing()
        {
            // The JSON breaks off inside the literal tru; the well-formed first key is not applied
            // either, so a config that fails to parse changes no field.
            ConfigLoaderFactory.Create().SetConfig<ConfigAssetAttribute, ConfigFieldAttribute>(
                "{ \"MetaServerCheckVersionUri\": \"http://127.0.0.1:9000/version\", \"BuildSettingsIsRelease\": tru");

            Assert.Equal(CheckVersionUri, metaServerSettings.CheckVersionUri);
            Assert.False(buildSettings.IsRelease);
        }
    }
}
