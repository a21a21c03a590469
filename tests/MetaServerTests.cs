/*
 * Builds a temporary Resources folder holding a settings asset pointed at one chosen port, plus
 * small achievement and bonus assets, then runs the game's meta-server client classes against a
 * meta server started from a copied data folder and a state file. The port is picked once per
 * test, so a server stopped and started again through StartServer stays at the address the loaded
 * settings hold. Answer turns each callback API into a returned value by stepping frames until the
 * callback runs, and checks that it ran on the test's thread. Tests that seed users write the
 * state file before StartServer.
 */
using Valdalia.Analytics;
using Valdalia.Meta;
using Valdalia.Monetization;
using Valdalia.Social;
using MetaServer = Valdalia.Meta.MetaServer;

namespace Tests
{
    /// <summary>
    /// The game's meta-server client against the meta-server stand-in on a free loopback port, through the shipped
    /// MetaServerSettings asset pointed at that port.
    /// </summary>
    public sealed class MetaServerTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("meta-tests").FullName;
        private readonly string resources;
        private readonly string serverData;
        private readonly string stateFile;
        /// <summary>
        /// Fixed for the test's lifetime because the settings asset written in the constructor
        /// holds it and is loaded only once.
        /// </summary>
        private readonly int port = TestMetaServer.FreePort();
        private readonly MetaServer metaServer;
        private readonly AnalyticsSystem analytics = new AnalyticsSystem(null, null, null);
        private readonly AchievementHolder achievements;
        private readonly BonusHolder bonuses;
        private MetaServerHost server;
        /// <summary>
        /// Set only by SpawnServerPlayer; the upload test builds GameStatistics after that call, so
        /// it gets the loaded settings and not null.
        /// </summary>
        private BodySettings bodySettings;

        public MetaServerTests()
        {
            serverData = TestMetaServer.CopyData(folder);
            stateFile = Path.Combine(folder, "meta-state.json");
            resources = Path.Combine(folder, "Resources");
            TestMetaServer.WriteSettingsAsset(resources, port);
            WriteAsset("Achievements/Achievement1", new JObject { ["achievementId"] = 1 });
            WriteAsset("Achievements/Achievement2", new JObject { ["achievementId"] = 2 });
            // The holder lists its achievements by resource path; ids 1 and 2 are the ones the
            // ad-view test seeds for its user.
            WriteAsset("Achievements/AchievementHolder", new JObject { ["achievementsData"] = new JArray("Achievements/Achievement1", "Achievements/Achievement2") });
            WriteAsset("Achievements/Bonus1", new JObject { ["id"] = 1 });
            WriteAsset("Achievements/BonusHolder", new JObject { ["bonusesData"] = new JArray("Achievements/Bonus1") });
            // Setup comes after all the writes above and before the loads below; the resources
            // root is the Resources subfolder.
            EngineLoop.Setup(resources, folder);

            metaServer = new MetaServer(Resources.Load<MetaServerSettings>("Settings/MetaServerSettings"));
            achievements = Resources.Load<AchievementHolder>("Achievements/AchievementHolder");
            bonuses = Resources.Load<BonusHolder>("Achievements/BonusHolder");
        }

        public void Dispose()
        {
            server?.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AnAdViewLoadsTheUsersAchievementsAndBonuses()
        {
            // Achievement 1 is at its target of 1 and achievement 2 at 3 of 10, so one should load
            // complete, one not, and one unlock be counted.
            File.WriteAllText(stateFile, new JObject
            {
                ["users"] = new JObject
                {
                    ["ann"] = new JObject
                    {
                        ["name"] = "Ann",
                        ["achievements"] = new JArray(
                            new JObject { ["id"] = 1, ["currentProgress"] = 1, ["targetProgress"] = 1, ["isEnabled"] = true },
                            new JObject { ["id"] = 2, ["currentProgress"] = 3, ["targetProgress"] = 10 }),
                        ["bonuses"] = new JArray(new JObject { ["id"] = 1, ["leftPlayCount"] = 3 })
                    }
                }
            }.ToString());
            StartServer();
            var achievementLoader = new AchievementLoader(analytics, achievements);
            var bonusLoader = new BonusLoader(bonuses);
            var socialData = new SocialDataHolder();
            int unlocked = 0;
            // The event hands over how many achievements were newly unlocked; only achievement 1
            // qualifies, so 1 is expected.
            achievementLoader.OnNewAchievementsUnlocked += count => unlocked = count;

            // The id "ann" is the key the state file seeds under users, so the achievements and
            // bonus loaded are that user's.
            socialData.SetSocialData("ann", "Ann");
            bool loaded = Answer<bool>(new AdViewsIncreaseSystem(metaServer, achievementLoader, socialData, bonusLoader).IncreaseAdViews);

            Assert.True(loaded);
            Assert.True(achievements.GetAchievementDataById(1).IsComplete);
            Assert.False(achievements.GetAchievementDataById(2).IsComplete);
            Assert.Equal(3, achievements.GetAchievementDataById(2).CurrentProgress);
            Assert.Equal(1, unlocked);
            // The state gives the bonus no isEnabled, yet it loads as enabled with its 3 plays
            // left.
            Assert.Equal(3, bonuses.GetBonusDataById(1).LeftPlayCount);
            Assert.True(bonuses.GetBonusDataById(1).IsEnabled);
        }

        [Fact]
        public void UploadedMatchResultAppearsInTheDailyTopPlayers()
        {
            StartServer();
            var socialData = new SocialDataHolder();
            // Sign-in gives the guest an Id and Name, and the token below carries both into the
            // server player.
            SignIn(socialData);
            var player = SpawnServerPlayer(new UserToken(socialData.Name, 1, 0, socialData.Id));
            var statistics = new GameStatistics(ScriptableObject.CreateInstance<AchievementPickUpsContainer>(), metaServer, bodySettings);
            statistics.StartBRMatch(new[] { player }, 1, "match-1");
            statistics.SetPlayerScore(player.UserData.Id, 250);

            bool uploaded = Answer<bool>(callback => statistics.SendPlayerStatisticToServer(player.UserData.Id, callback));
            // Written after the constructor's loads, which is fine because Resources.Load on the
            // next line reads it only then.
            WriteAsset("TopPlayers", new JObject { ["leaderboardNames"] = new JArray("daily", "weekly", "total") });
            var leaderboard = new TopPlayersLeaderboardLoader(metaServer, Resources.Load<TopPlayersLeaderboardInfo>("TopPlayers"), null, socialData);
            var top = Answer<TopPlayer[]>(callback =>
            {
                // The handler is attached before LoadFirstLeaderboard so an early answer is not
                // missed.
                leaderboard.OnCellsLoaded += callback;
                leaderboard.LoadFirstLeaderboard();
            });

            Assert.True(uploaded);
            var row = Assert.Single(top);
            // The daily board holds only the uploaded 250, marked local because the loader gets
            // the same signed-in socialData.
            Assert.Equal((socialData.Name, 250, true), (row.PlayerName, row.Score, row.IsLocal));
        }

        [Fact]
        public void StoppedMetaServerMakesTheGuestSignInAskForARetryThatSucceedsOnceItRuns()
        {
            // Starting and at once stopping leaves the port closed, so the first sign-in gets no
            // answer.
            StartServer().Dispose();
            var container = new DiContainer();
            SignalBusInstaller.Install(container);
            container.DeclareSignal<MetaServerBadResponseSignal>();
            MetaServerBadResponseSignal error = null;
            container.BindInstance<Action<MetaServerBadResponseSignal>>(signal => error = signal);
            // UserAuthorizationSystem reports the failure as a MetaServerBadResponseSignal on this
            // SignalBus; this binding hands it to the lambda above, which stores it.
            container.BindSignal<MetaServerBadResponseSignal>().ToMethod<Action<MetaServerBadResponseSignal>>(handler => handler).FromResolve();
            var socialData = new SocialDataHolder();

            Authorization(socialData, container.Resolve<SignalBus>()).Authorize();
            StepUntil(() => error != null);

            Assert.False(socialData.IsSocialDataSet());
            StartServer();
            // The signal's Callback is the retry; it runs only after StartServer, so it reaches a
            // server listening on the same port.
            error.Callback();
            StepUntil(socialData.IsSocialDataSet);
            Assert.StartsWith("Guest", socialData.Name);
        }

        [Fact]
        public void BuildOlderThanTheServersClientVersionIsDeprecated()
        {
            // One major version above the build, e.g. Application.version 1.x gives "2.0", so the
            // check answers Deprecated.
            StartServer(settings => settings["clientVersion"] = $"{new Version(Application.version).Major + 1}.0");

            var state = Answer<BuildVersionStateClient>(new BuildVersionCheckerClient(metaServer).CheckCurrentVersionState);

            Assert.Equal(BuildVersionStateClient.Deprecated, state);
        }

        /// <summary>
        /// The game's sign-in where no social platform is signed in; the hold-on system only serves the social one.
        /// </summary>
        private UserAuthorizationSystem Authorization(SocialDataHolder socialData, SignalBus signalBus) =>
            new UserAuthorizationSystem(new DefaultSocialRegister(), socialData, metaServer, analytics, signalBus, null,
                new AchievementLoader(analytics, achievements), new BonusLoader(bonuses));

        private void SignIn(SocialDataHolder socialData)
        {
            // A plain SignalBus serves here because a running server is expected to answer.
            var authorization = Authorization(socialData, new SignalBus());
            bool saved = false;
            authorization.OnAuthorizationDataSaved += () => saved = true;
            authorization.Authorize();
            // Waits for OnAuthorizationDataSaved, so callers see Id and Name already set.
            StepUntil(() => saved);
        }

        /// <summary>
        /// A connected player as the server's player factory makes it: its prefab injected from the scene container,
        /// then attached by Bolt with the player's token.
        /// </summary>
        private ValdaliaPlayer SpawnServerPlayer(UserToken token)
        {
            WriteAsset("Skins/Skin1", new JObject { ["skinId"] = 1, ["bonusId"] = 1 });
            WriteAsset("Skins/BodySettings", new JObject { ["playerAchievementSkins"] = new JArray("Skins/Skin1") });
            // The player prefab carries PrefabInjector before ValdaliaPlayer; skin 1 points at
            // bonus 1, which the BonusHolder asset declares.
            WriteAsset("BoltPrefabs/ValdaliaPlayer", new JObject
            {
                ["components"] = new JArray(new JObject { ["$type"] = "PrefabInjector" }, new JObject { ["$type"] = "Valdalia.ValdaliaPlayer" })
            });
            bodySettings = Resources.Load<BodySettings>("Skins/BodySettings");
            var container = new DiContainer();
            SignalBusInstaller.Install(container);
            container.DeclareSignal<PlayerConnectedSignal>();
            container.DeclareSignal<PlayerDisconnectedSignal>();
            container.BindInstance(bodySettings);
            container.BindInstance(ScriptableObject.CreateInstance<LevelObjectData>());
            var installer = new GameObject("Installers").AddComponent<PrefabInjectorInstaller>();
            container.Inject(installer);
            // The installer gets this container's bindings, so the player spawned by Bolt below is
            // injected with BodySettings and LevelObjectData.
            installer.InstallBindings();
            new GameObject("NetworkCallbacks").AddComponent<NetworkCallbacks>();
            BoltLauncher.StartServer();
            // One frame after starting the server lets it come up before Instantiate attaches the
            // token to the player.
            EngineLoop.Step();
            return BoltNetwork.Instantiate(BoltPrefabs.ValdaliaPlayer, token).GetComponent<ValdaliaPlayer>();
        }

        private MetaServerHost StartServer(Action<JObject> changeSettings = null)
        {
            // The change is written into the copied settings.json, so it also holds for any later
            // start in the same test.
            if (changeSettings != null)
            {
                string file = Path.Combine(serverData, "settings.json");
                var settings = JObject.Parse(File.ReadAllText(file));
                changeSettings(settings);
                File.WriteAllText(file, settings.ToString());
            }

            // Stored in the field so Dispose stops the latest server; a server stopped earlier is
            // simply replaced.
            return server = TestMetaServer.Start(stateFile, serverData, port);
        }

        private void WriteAsset(string path, JObject fields)
        {
            // Resource paths are given without extension and map to a .json file under the
            // resources root.
            string file = Path.Combine(resources, path + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, fields.ToString());
        }

        /// <summary>
        /// Steps the frame loop until the callback has run, and checks that it ran on the loop's thread.
        /// </summary>
        private static T Answer<T>(Action<Action<T>> call)
        {
            T result = default;
            int? thread = null;
            call(answer =>
            {
                result = answer;
                thread = Environment.CurrentManagedThreadId;
            });

            // StepUntil fails after 30 seconds if the callback never runs.
            StepUntil(() => thread != null);
            // The callback has to run on the thread that steps the frame loop, not on one the
            // network answer came in on.
            Assert.Equal(Environment.CurrentManagedThreadId, thread);
            return result;
        }
    }
}
