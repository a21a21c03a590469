/*
 * Writes JSON assets into a temp folder that EngineLoop.Setup serves as resources. It then builds
 * a container from those assets and the server installers, starts the effect builder and a Bolt
 * server, and instantiates one player for the tests to apply effects to. Time passes only through
 * Seconds, which steps the engine in 0.02-second frames, and each step runs the builder's Tick
 * through Ticker. The assets must exist before Setup, and the builder is wired and started before
 * the player appears.
 */
namespace Tests
{
    /// <summary>
    /// Effect assets applied to a server player through the apply signal, which the server installer hands to
    /// PlayerEffectBuilder; the builder ticks as the scene's container would tick it.
    /// </summary>
    public class PlayerEffectTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, which
        /// Dispose removes.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("player-effects").FullName;
        private readonly ValdaliaPlayer player;

        public PlayerEffectTests()
        {
            Write("BoltPrefabs/ValdaliaPlayer", "{'components': [{'$type': 'PrefabInjector'}, {'$type': 'Valdalia.PlayerEffects'}, {'$type': 'Valdalia.ValdaliaPlayer'}]}");
            Write("Skin", "{'skinId': 0, 'passiveSlotsCount': 2}");
            Write("Body", "{'playerAchievementSkins': ['Skin']}");
            // speedFactor 30 reads back as a SpeedEffect of 0.3 in the first test, and both
            // effects last 2 seconds.
            Write("Speed", "{'$type': 'Valdalia.SpeedEffectData', 'id': 0, 'duration': 2, 'speedFactor': 30}");
            Write("Immortal", "{'$type': 'Valdalia.ImmortalEffect', 'id': 1, 'duration': 2}");
            Write("Level", "{'effects': ['Speed', 'Immortal']}");
            EngineLoop.Setup(folder, folder);

            var container = new DiContainer();
            container.BindInstance(Resources.Load<LevelObjectData>("Level"));
            container.BindInstance(Resources.Load<BodySettings>("Body"));
            container.BindInstance(ScriptableObject.CreateInstance<GameCameraSettings>());
            Install<PrefabInjectorInstaller>(container);
            Install<GameInstallerServer>(container);
            // These two are resolved only so they exist before the server starts; the results are
            // dropped.
            container.Resolve<SignalBusGarage>();
            container.Resolve<INetworkCallbacks>();
            var builder = container.Resolve<PlayerEffectBuilder>();
            new GameObject("ticker").AddComponent<Ticker>().Tickable = builder;
            builder.Start();

            BoltLauncher.StartServer();
            EngineLoop.Step();
            player = BoltNetwork.Instantiate(BoltPrefabs.ValdaliaPlayer, new UserToken("player", 0, 0, "uid")).GetComponent<ValdaliaPlayer>();
        }

        public void Dispose()
        {
            BoltNetwork.ShutdownImmediate();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SpeedAssetSpeedsThePlayerUpUntilItsDurationRunsOut()
        {
            Resources.Load<BaseEffectData>("Speed").Apply(player, player.gameObject, null);

            Assert.Equal(0.3f, player.PlayerEffects.SpeedEffect, 4);
            Assert.Equal(1, player.state.PlayerEffectsData.EffectMask);

            // 1.9 seconds is 95 frames, short of the 2-second duration. The next 0.2 seconds
            // brings it to 105 frames, or 2.1 seconds, which is past it.
            Seconds(1.9f);
            Assert.Equal(0.3f, player.PlayerEffects.SpeedEffect, 4);

            Seconds(0.2f);
            Assert.Equal(0f, player.PlayerEffects.SpeedEffect, 4);
            Assert.Equal(0, player.state.PlayerEffectsData.EffectMask);
        }

        [Fact]
        public void TwoHandsOfImmortalityNeedTwoReleases()
        {
            var immortal = Resources.Load<BaseEffectData>("Immortal");
            immortal.Apply(player, player.gameObject, null);
            Seconds(1f);
            immortal.Apply(player, player.gameObject, null);

            // The first application, made at 0, has run out at 2.1 seconds. The second, made at 1,
            // lasts until 3, so the player stays immortal until one more second passes.
            Seconds(1.1f);
            Assert.True(player.PlayerEffects.IsImmortal);

            Seconds(1f);
            Assert.False(player.PlayerEffects.IsImmortal);
        }

        private void Write(string path, string json)
        {
            var file = Path.Combine(folder, path + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Single quotes become double quotes so the JSON can be written inline; as a result,
            // no value can hold an apostrophe.
            File.WriteAllText(file, json.Replace('\'', '"'));
        }

        private static void Install<TInstaller>(DiContainer container) where TInstaller : MonoInstaller
        {
            var installer = new GameObject(typeof(TInstaller).Name).AddComponent<TInstaller>();
            // The installer is injected before InstallBindings so its own dependencies are in
            // place when it binds.
            container.Inject(installer);
            installer.InstallBindings();
        }

        /// <summary>
        /// Each second is fifty 0.02-second frames, rounded: 1.9 gives 95 frames and 1.1 gives 55.
        /// </summary>
        private static void Seconds(float seconds) => EngineLoop.Step(Mathf.RoundToInt(seconds * 50), 0.02f);

        private class Ticker : MonoBehaviour
        {
            public ITickable Tickable;

            private void Update() => Tickable.Tick();
        }
    }
}
