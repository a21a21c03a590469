/*
 * Checks that a player entity instantiated on a Bolt server joins PlayersContainer under its
 * token's id and leaves it once destroyed. The container is built from the server installers over
 * JSON assets in a temp folder.
 */
namespace Tests
{
    public class ServerSignalRouteTests : IDisposable
    {
        private readonly string resources = Directory.CreateTempSubdirectory("signal-route").FullName;

        [Fact]
        public void APlayerEntityJoinsAndLeavesThePlayersContainerThroughTheServerSignals()
        {
            Directory.CreateDirectory(Path.Combine(resources, "BoltPrefabs"));
            File.WriteAllText(Path.Combine(resources, "BoltPrefabs", "ValdaliaPlayer.json"),
                "{\"components\": [{\"$type\": \"PrefabInjector\"}, {\"$type\": \"Valdalia.ValdaliaPlayer\"}]}");
            File.WriteAllText(Path.Combine(resources, "Body.json"), "{\"$type\": \"Valdalia.BodySettings\", \"playerAchievementSkins\": [\"Skin\"]}");
            File.WriteAllText(Path.Combine(resources, "Skin.json"), "{\"$type\": \"Valdalia.SkinData\", \"skinId\": 3}");
            EngineLoop.Setup(resources, resources);
            BoltLauncher.StartServer();
            // UserToken is registered before any entity is instantiated with one.
            BoltNetwork.RegisterTokenClass<UserToken>();
            EngineLoop.Step();

            var container = new DiContainer();
            container.BindInstance(Resources.Load<BodySettings>("Body"));
            container.BindInstance(ScriptableObject.CreateInstance<LevelObjectData>());
            container.BindInstance(ScriptableObject.CreateInstance<GameCameraSettings>());
            foreach (var installer in new MonoInstaller[] { new GameObject().AddComponent<PrefabInjectorInstaller>(), new GameObject().AddComponent<GameInstallerServer>() })
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
            var players = container.Resolve<PlayersContainer>();

            var player = BoltNetwork.Instantiate(BoltPrefabs.ValdaliaPlayer, new UserToken("Ann", 3, 7, "uid")).GetComponent<ValdaliaPlayer>();
            // The lookup key 7 is the token's third argument.
            Assert.Same(player, players.GetPlayer(7));

            BoltNetwork.Destroy(player.gameObject);
            // One step runs between destroying the entity and checking, so the removal has taken
            // effect before the assertion.
            EngineLoop.Step();
            Assert.Null(players.GetPlayer(7));
        }

        public void Dispose()
        {
            // Bolt is shut down before the folder it loaded assets from is deleted.
            BoltNetwork.ShutdownImmediate();
            Directory.Delete(resources, true);
        }
    }
}
