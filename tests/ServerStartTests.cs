/*
 * Builds the server scene from the shipped resources overlaid with tests/ServerStart, and points
 * its meta-server URIs at a TestMetaServer whose state lives in meta.json. The tests then drive
 * the scene by stepping EngineLoop. RunUntil limits a wait by simulated time. WaitFor limits it by
 * real time and sleeps between frames so the meta server's HTTP answers can arrive, and Answer
 * turns a callback call into a value through WaitFor. The first test leaves MainServer running so
 * it reaches its lobby and match on its own; the others call OpenLobby first. Clients join through
 * BoltSimulator with tokens that carry a guest's name and uid.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Bolt.Utils;
using Toolset.CommandLine;
using Valdalia.Meta;
using Valdalia.NPC;

namespace Tests
{
    /// <summary>
    /// The server scene as the start builds it, on the shipped data with the shortened match of tests/ServerStart, against
    /// the meta-server stand-in on a free loopback port named by the start's config.
    /// </summary>
    public sealed class ServerStartTests : IDisposable
    {
        /// <summary>
        /// The first test connects to this port for the health check.
        /// </summary>
        private const int HealthPort = 13000;
        private const float Frame = 1f / 30f;
        private readonly string folder = Directory.CreateTempSubdirectory("server-start").FullName;
        private readonly MetaServerHost meta;
        private readonly SceneContext scene;
        /// <summary>
        /// This is the session hosted before the scene is built, so WaitForLobby waits for a room
        /// newer than it.
        /// </summary>
        private readonly UdpKit.UdpSession earlierSession;

        public ServerStartTests()
        {
            var resources = Path.Combine(folder, "Resources");
            ServerWorld.Copy(Program.ResourcesPath(), resources);
            // These files are copied after the shipped data, so they replace any shipped file with
            // the same path.
            ServerWorld.Copy(Path.Combine(Program.ResourcesPath(), "..", "..", "tests", "ServerStart"), resources);
            // The meta server is started before the scene is built because its port goes into the
            // config's URIs.
            meta = TestMetaServer.Start(Path.Combine(folder, "meta.json"));

            EngineLoop.Setup(resources, folder);
            earlierSession = BoltSimulator.HostedSession;
            ComandLineArgumentsParser.Arguments = new string[0];
            var uri = $"http://127.0.0.1:{meta.Port}/";
            scene = ServerScene.Build(new JObject
            {
                ["MetaServerCheckVersionUri"] = uri + "version", ["MetaServerGenerateGuestUserDataUri"] = uri + "user/guest",
                ["MetaServerCheckUserDataUri"] = uri + "user/check", ["MetaServerPostUserDataUri"] = uri + "user/match"
            }.ToString());
        }

        public void Dispose()
        {
            meta.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ClientPlaysAMatchAgainstBotsUntilTheServerRestarts()
        {
            var checkedVersion = Answer<BuildVersionStateServer>(Resolve<IBuildVersionCheckerServer>().CheckBuildVersion);
            Assert.Equal(BuildVersionStateServer.Actual, checkedVersion);
            // This is the first lobby after the build. It is passed to WaitForLobby later, so the
            // wait after game over finds the next room.
            var lobby = WaitForLobby(earlierSession);
            EngineLoop.Step(30, Frame);
            using (var dropped = new TcpClient("127.0.0.1", HealthPort))
            {
                // A probe that resets its connection leaves the health port answering.
                dropped.LingerState = new LingerOption(true, 0);
            }

            Assert.Equal(HttpStatusCode.OK, new HttpClient().GetAsync($"http://127.0.0.1:{HealthPort}/").Result.StatusCode);

            var guest = Answer<GuestUserData>(Resolve<IMetaServer>().GenerateGuestUserData);
            var client = BoltSimulator.Connect(new UserToken(guest.UserName, 0, 0, guest.UserUid));
            var player = WaitFor(() => client.GetPlayer());
            var zone = Resolve<BRZoneManagerServer>();
            var players = Resolve<PlayersContainer>();
            RunUntil(() => BoltSimulator.Received(client).OfType<LobbyStartMatch>().Any(), 10);
            // The bots fill every slot of the match except the one taken by the client.
            Assert.Equal(Resolve<BRMatchLauncher>().MaxPlayersCount - 1, players.GetNpcPlayersCount());

            // These are recorded at match start. The player's mass must then rise, or its bodies
            // must be gone, and the zone must shrink below this radius.
            float startRadius = zone.CurrentRadius, startMass = player.PlayerData.Mass;
            // A bot may eat the player before it grows; its game over comes all the same.
            RunUntil(() =>
            {
                SteerToFood(client, player);
                return player.PlayerData.Mass > startMass || player.PlayerBodyContainer.BodyCount == 0;
            }, 10);
            RunUntil(() => zone.CurrentRadius < startRadius, 10);
            var gameOver = WaitFor(() => BoltSimulator.Received(client).OfType<BRPlayerGameOver>().FirstOrDefault());
            // Passing the match's lobby makes this wait for the room opened after the match.
            WaitForLobby(lobby);

            // Single requires exactly one recorded match for the guest, and its place and score
            // must equal those the client was sent.
            var match = JObject.Parse(File.ReadAllText(Path.Combine(folder, "meta.json")))["users"][guest.UserUid]["matches"].Single();
            Assert.Equal(gameOver.Place, (int)match["place"]);
            Assert.Equal(gameOver.Score, (int)match["score"]);
            Assert.InRange(gameOver.Place, 1, Resolve<BRMatchLauncher>().MaxPlayersCount);
        }

        [Fact]
        public void BotNextToFoodMovesTowardIt()
        {
            OpenLobby();
            Resolve<BRZoneManagerServer>().Initialize();
            var bot = Resolve<NPCFactory>().Create(Resolve<NPCManager>());
            var body = bot.PlayerBodyContainer.Bodies.Single();
            var foods = Resources.FindObjectsOfTypeAll<FoodObject>().Where(f => !f.IsHided).ToList();
            var food = foods.First(f => f.Position.magnitude < 20f);
            // Other food within 30 units is disabled so that the chosen food is the bot's nearest.
            foreach (var other in foods.Where(f => f != food && Vector2.Distance(f.Position, food.Position) < 30f))
                other.SetActiveObj(false);
            // The body starts six units to the right of the food. Within 3 simulated seconds the
            // food must be eaten, or the body must be within 3 units of it.
            body.SetPosition(food.Position + new Vector2(6f, 0f));

            RunUntil(() => food.IsHided || Vector2.Distance(body.Position, food.Position) < 3f, 3);
        }

        [Fact]
        public void ABodyPushedPastTheMapsEdgeComesBackInsideAndMovesInward()
        {
            OpenLobby();
            var body = Join().Player.PlayerBodyContainer.Bodies.Single();
            // This is half the side size, so x = limit + 1 puts the body one unit past the right
            // edge, moving outward at 5.
            float limit = Resolve<LevelSettings>().LevelSideSize * 0.5f;

            body.SetPosition(new Vector2(limit + 1f, 0f));
            body.PhysicalBody.SetVelocity(Vector2.right * 5f);
            EngineLoop.Step(3, Frame);
            float back = body.Position.x;
            EngineLoop.Step(3, Frame);

            // After 3 frames x is back in 0..limit, and after 3 more it is smaller still, so the
            // body is moving away from the edge.
            Assert.InRange(back, 0f, limit);
            Assert.True(body.Position.x < back, $"{body.Position.x} after {back}");
        }

        [Fact]
        public void PlayersWhoOverlapInTheLobbyKeepTheirBodiesAndTheMatchStarts()
        {
            OpenLobby();
            var (ann, annClient) = Join();
            var (bob, _) = Join();
            IPlayerBody annBody = ann.PlayerBodyContainer.Bodies.Single(), bobBody = bob.PlayerBodyContainer.Bodies.Single();
            // Ann's body gets area 100 before the overlap. After 15 frames, half a simulated
            // second, each player must still have one body and an unchanged mass.
            annBody.SetSizeArea(100);
            float annMass = annBody.MassValue, bobMass = bobBody.MassValue;

            bobBody.SetPosition(annBody.Position);
            EngineLoop.Step(15, Frame);

            Assert.Equal((1, annMass), (ann.PlayerBodyContainer.BodyCount, annBody.MassValue));
            Assert.Equal((1, bobMass), (bob.PlayerBodyContainer.BodyCount, bobBody.MassValue));
            RunUntil(() => BoltSimulator.Received(annClient).OfType<LobbyStartMatch>().Any(), 10);
        }

        [Fact]
        public void ABonusSkinIsRefusedToANewGuestAndTakenOnceTheGuestHasABonusPlayLeft()
        {
            OpenLobby();
            var guest = Answer<GuestUserData>(Resolve<IMetaServer>().GenerateGuestUserData);
            // The token's second value is the requested skin, as the later SkinId of 4 shows; a
            // fresh guest is refused this skin.
            var refused = BoltSimulator.Connect(new UserToken(guest.UserName, 4, 0, guest.UserUid));
            var status = WaitFor(() => (refused.DisconnectToken as GameDisconnectionToken)?.StatusCode);
            Assert.Equal((int)DisconnectionStatus.SkinNotAvailable, status);

            // The meta server is stopped before its state file is edited. A new one is then
            // started on the same port, the one the scene's URIs name.
            meta.Dispose();
            string stateFile = Path.Combine(folder, "meta.json");
            var state = JObject.Parse(File.ReadAllText(stateFile));
            state["users"][guest.UserUid]["bonuses"].Single(b => (int)b["id"] == 1)["leftPlayCount"] = 1;
            File.WriteAllText(stateFile, state.ToString());
            using var metaWithTheBonus = TestMetaServer.Start(stateFile, port: meta.Port);
            var client = BoltSimulator.Connect(new UserToken(guest.UserName, 4, 0, guest.UserUid));
            Assert.Equal(4, WaitFor(() => client.GetPlayer()).UserData.SkinId);
        }

        [Fact]
        public void AGuestWhoLeavesBeforeTheMetaServerAnswersCanJoinAgain()
        {
            OpenLobby();
            var guest = Answer<GuestUserData>(Resolve<IMetaServer>().GenerateGuestUserData);
            var left = BoltSimulator.Connect(new UserToken(guest.UserName, 0, 0, guest.UserUid));
            WaitFor(() => BoltSimulator.State(left) == BoltSimulator.ClientState.Connected);
            // The client disconnects before the server's own user check has come back.
            BoltSimulator.Disconnect(left);
            // A later check's answer: the one the server asked for is back by then.
            Answer<CheckUserDataResponse>(done => Resolve<IMetaServer>().CheckUserData(guest.UserUid, -1, -1, guest.UserName, done));

            var client = BoltSimulator.Connect(new UserToken(guest.UserName, 0, 0, guest.UserUid));
            // The rejoined player is the only real player, so the earlier connection left none
            // behind.
            Assert.Same(WaitFor(() => client.GetPlayer()), Assert.Single(Resolve<PlayersContainer>().GetRealPlayers()));
        }

        private T Resolve<T>() => scene.Container.Resolve<T>();

        /// <summary>The first server of a test process keeps the fixed health port: this one goes to its lobby without it.</summary>
        private void OpenLobby()
        {
            ((MainServer)UnityEngine.Object.FindObjectOfType(typeof(MainServer))).enabled = false;
            // The restart state is entered directly, and WaitForLobby then needs a room other than
            // the one hosted before the build.
            Resolve<IStateMachine>().GoTo(StateId.GameRestartingServer);
            WaitForLobby(earlierSession);
        }

        /// <summary>A guest of the meta server joins as a remote client.</summary>
        private (ValdaliaPlayer Player, BoltConnection Client) Join()
        {
            var guest = Answer<GuestUserData>(Resolve<IMetaServer>().GenerateGuestUserData);
            var client = BoltSimulator.Connect(new UserToken(guest.UserName, 0, 0, guest.UserUid));
            return (WaitFor(() => client.GetPlayer()), client);
        }

        /// <summary>The room this server publishes once its lobby opens, a new one after the given one.</summary>
        private static UdpKit.UdpSession WaitForLobby(UdpKit.UdpSession earlier) => WaitFor(() =>
        {
            var session = BoltSimulator.HostedSession;
            // A room counts only once it is hosted, differs from the given one and its token says
            // it is open.
            return session != null && session != earlier && ((ServerRoomToken)session.GetProtocolToken()).IsOpen ? session : null;
        });

        private static void SteerToFood(BoltConnection client, ValdaliaPlayer player)
        {
            var body = player.PlayerBodyContainer.Bodies.FirstOrDefault();
            // The body can be gone, eaten by a bot; in that case no input is queued that frame.
            if (body == null) return;
            // Food is ordered by squared distance, which gives the same order as distance without
            // a square root.
            var food = Resources.FindObjectsOfTypeAll<FoodObject>().Where(f => !f.IsHided)
                .OrderBy(f => (f.Position - body.Position).sqrMagnitude).FirstOrDefault();
            if (food == null) return;
            var command = InputPlayerCommand.Create();
            command.Input.Direction = (food.Position - body.Position).normalized;
            BoltSimulator.QueueInput(client, player.entity, command);
        }

        /// <summary>Steps simulated frames until the probe answers true or not null, failing after the given simulated time.</summary>
        private static T RunUntil<T>(Func<T> probe, float seconds)
        {
            // The probe runs before each step, and the time limit is checked after each miss, so
            // 10 seconds allows about 300 frames of 1/30 second.
            for (float time = 0f; ; time += Frame)
            {
                var value = probe();
                if (Given(value)) return value;
                Assert.True(time < seconds, $"nothing after {seconds} simulated seconds");
                EngineLoop.Step(1, Frame);
            }
        }

        /// <summary>Runs frames, letting real time pass for the meta server's answers, until the probe answers.</summary>
        private static T WaitFor<T>(Func<T> probe)
        {
            // Real time caps the wait at 20 seconds, with a 5-millisecond sleep between frames.
            for (var clock = System.Diagnostics.Stopwatch.StartNew(); ; Thread.Sleep(5))
            {
                var value = probe();
                if (Given(value)) return value;
                Assert.True(clock.Elapsed.TotalSeconds < 20, "no answer in time");
                EngineLoop.Step(1, Frame);
            }
        }

        /// <summary>
        /// A bool probe counts when it is true. Any other value counts when it is not its default,
        /// so null, 0 and false keep the wait going.
        /// </summary>
        private static bool Given<T>(T value) => value is bool done ? done : !Equals(value, default(T));

        /// <summary>Makes the call and waits for its callback.</summary>
        private static T Answer<T>(Action<Action<T>> call)
        {
            (T value, bool answered) answer = default;
            call(value => answer = (value, true));
            // The answered flag makes the tuple non-default once the callback runs, so even a null
            // or default answer ends the wait.
            return WaitFor(() => answer.answered ? answer : default).value;
        }
    }
}
