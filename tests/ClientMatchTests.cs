using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Tests.ClientWorld;

namespace Tests
{
    /// <summary>
    /// The client's match jobs: the client scene of the start, with the meta-server stand-in on a free loopback port,
    /// joins a session the Bolt stand-in offers and plays the server's part (replicated entities, server events,
    /// disconnection), with simulated frames.
    /// </summary>
    public sealed class ClientMatchTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, and CreateTempSubdirectory makes
        /// a fresh, uniquely named folder, so every test has its own prefs and meta-server state.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("client-match").FullName;
        private readonly string stateFile;
        private MetaServerHost metaServer;
        private readonly SceneContext scene;

        public ClientMatchTests()
        {
            // The path is kept in a field because the game-over test stops the meta server, edits
            // this file and restarts the server on it.
            stateFile = Path.Combine(folder, "meta-state.json");
            metaServer = TestMetaServer.Start(stateFile);

            // This name is the one the join token test expects, and the one Replicate puts in the
            // player's UserToken.
            File.WriteAllText(Path.Combine(folder, "PlayerPrefs.json"), "{ \"PlayerName\": \"Alice\" }");
            scene = Boot(folder, metaServer.Port);
            // The token's version comes from the same settings asset the client loads, so the
            // offered session and the client agree on MatchConnectionVersion.
            BoltSimulator.OfferSession("match", new ServerRoomToken(true, Resources.Load<NetworkMatchSettings>("Settings/NetworkMatchSettings").MatchConnectionVersion));
        }

        public void Dispose()
        {
            // The folder is deleted last, after the meta server that writes the state file inside
            // it has stopped.
            BoltNetwork.ShutdownImmediate();
            metaServer.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PlayJoinsTheOfferedSessionWithTheNameAndSkinAndOpensTheLobby()
        {
            Join();
            var token = (UserToken)BoltNetwork.Server.ConnectToken;
            // The name comes from the prefs file written in the constructor, and the skin from the
            // saved data after Join's nextSkinButton click.
            Assert.Equal(("Alice", scene.Container.Resolve<SavedPlayerData>().SkinID), (token.UserName, token.SkinId));
            Assert.StartsWith("BRLobbyScreenView", Screen());
        }

        [Fact]
        public void LobbyCountdownShowsItsSecondsAndTheMatchStartOpensTheGameScreen()
        {
            Join();
            var countdown = LobbyStartCountdown.Create();
            // With Time set to 5, the label reads "5" after Server's five frames and "4" after
            // sixty more.
            countdown.Time = 5;
            Server(countdown);
            Assert.Contains("timerDynamicTextLabel: \"5\"", Screen());
            EngineLoop.Step(60);
            Assert.Contains("timerDynamicTextLabel: \"4\"", Screen());

            Server(LobbyStartMatch.Create());
            Assert.StartsWith("GameScreenView", Screen());
        }

        [Fact]
        public void TheCameraFollowsThePlayersTwoBodiesAndTheirMassShowsAsTheScore()
        {
            var player = Play();
            // The bodies sit at x = -3 and x = 5 on the same row, so their midpoint is (1, 1),
            // which is where the camera is expected to settle.
            var bodies = new[] { new Vector2(-3, 1), new Vector2(5, 1) }.Select(position =>
            {
                var body = BoltSimulator.Replicate<IPlayerBodyState>(BoltPrefabs.ValdaliaPlayerBody, new PlayerBodyToken(1)).GetComponent<PlayerBody>();
                body.transform.position = position;
                body.state.Size = 2;
                return body;
            }).ToList();
            // 180 frames give the camera time to reach the bodies.
            EngineLoop.Step(180);

            Assert.Equal(2, player.PlayerBodyContainer.BodyCount);
            Assert.Equal(new Vector2(1, 1), (Vector2)Camera.main.transform.position);
            var mass = bodies.Sum(b => b.MassValue);
            // The score label shows the bodies' summed MassValue times
            // UIConstants.MagicMassMultiplayer, truncated to an int.
            Assert.Contains($"scoreText: \"{(int)(mass * UIConstants.MagicMassMultiplayer)}\"", Screen());
        }

        [Fact]
        public void TheCameraZoomsBackToItsStartOnceTheBodiesAreSmallAgain()
        {
            Play();
            var body = BoltSimulator.Replicate<IPlayerBodyState>(BoltPrefabs.ValdaliaPlayerBody, new PlayerBodyToken(1)).GetComponent<PlayerBody>();
            // Size 40 for 600 frames zooms the camera out first, so the later zoom back in is
            // actually measured.
            body.state.Size = 40;
            EngineLoop.Step(600);
            body.state.Size = 2;
            // The camera zooms in slowly: a minute brings it to StartZoom.
            EngineLoop.Step(3600);

            // The two values are compared to one decimal place, which allows the slow approach to
            // leave a small remainder.
            Assert.Equal(scene.Container.Resolve<GameCameraSettings>().StartZoom, Camera.main.orthographicSize, 1);
        }

        [Fact]
        public void AJoystickDragIsSentToTheServerAsThePlayersInput()
        {
            var player = Play();
            var joystick = scene.Container.Resolve<JoystickHandler>().CurrentJoystick;
            // A drag from (100, 100) to (1000, 100) moves only along x, so the sent direction is
            // expected to be exactly Vector2.right.
            joystick.OnPointerDown(new PointerEventData { position = new Vector2(100f, 100f) });
            joystick.OnDrag(new PointerEventData { position = new Vector2(1000f, 100f) });

            StepUntil(() => BoltSimulator.SentInput(player.entity).Any(c => ((InputPlayerCommand)c).Input.Direction == Vector2.right), Screen);
        }

        [Fact]
        public void InventoryStateChangesShowInTheInventoryViewAndATapSendsTheUseItemEvent()
        {
            var player = Play();
            var cell = player.state.InventoryCells[0];
            // The state describes one ready item with one use left, which the view shows as a
            // level-1 button.
            cell.TotalNumberOfUse = cell.RemainNumberOfUse = 1;
            cell.ItemId = 0;
            cell.CellState = (int)PlayerInventoryCellState.ContainsItemReadyToUse;
            EngineLoop.Step();
            var uiSettings = scene.Container.Resolve<UISettings>();
            Assert.Equal(uiSettings.InventoryButtonColorLvl1, CellPart<Image>("backgroundImage").color);
            Assert.Equal(1f, CellPart<CanvasGroup>("pickUpImageCanvasGroup").alpha);
            Assert.True(CellPart<Button>("cellButton").enabled);

            // Selecting the slot swaps the progress bar's sprite. Assert.Same holds only because
            // Resources.Load returns the same object on each load.
            player.state.InventoryData.SelectedSlotIndex = 0;
            Assert.Same(Resources.Load<Sprite>("Sprites/UI/InventoryCellSelectedOuterButton"), CellPart<Image>("progressBarImage").sprite);

            CellPart<Button>("cellButton").onClick.Invoke();
            EngineLoop.Step();
            // Single also checks that exactly one use event reached the server for this click.
            Assert.Equal(0, BoltSimulator.Received(BoltNetwork.Server).OfType<OnClientUsedItem>().Single().ItemIndex);

            // Emptying the cell must undo all three changes: the empty colour, a hidden pick-up
            // image and a disabled button.
            cell.ItemId = -1;
            cell.CellState = (int)PlayerInventoryCellState.Empty;
            EngineLoop.Step();
            Assert.Equal(uiSettings.InventoryButtonColorEmpty, CellPart<Image>("backgroundImage").color);
            Assert.Equal(0f, CellPart<CanvasGroup>("pickUpImageCanvasGroup").alpha);
            Assert.False(CellPart<Button>("cellButton").enabled);
        }

        [Fact]
        public void ALeaderboardEventFillsTheLeaderboard()
        {
            Play();
            // Before the local player has a place, an event that leaves it out still shows the count.
            var withoutAlice = LeaderboardUpdateEvent.Create(Bolt.ReliabilityModes.Unreliable);
            (withoutAlice.FirstName, withoutAlice.FirstScore, withoutAlice.FirstId) = ("Eve", 40, 5);
            // The local player is missing from this event, so only the total count is checked, not
            // the rows.
            withoutAlice.TotalPlayersCount = 8;
            Server(withoutAlice);
            Assert.Equal(new[] { "8" }, Labels("totalPlayersNumberLabel"));

            var leaderboard = LeaderboardUpdateEvent.Create(Bolt.ReliabilityModes.Unreliable);
            (leaderboard.FirstName, leaderboard.FirstScore, leaderboard.FirstId) = ("Bob", 40, 2);
            (leaderboard.SecondName, leaderboard.SecondScore, leaderboard.SecondId) = ("Alice", 30, 1);
            (leaderboard.ThirdName, leaderboard.ThirdScore, leaderboard.ThirdId) = ("Cid", 20, 3);
            (leaderboard.FourthName, leaderboard.FourthScore, leaderboard.FourthId) = ("Dee", 10, 4);
            leaderboard.TotalPlayersCount = 9;
            Server(leaderboard);

            Assert.Equal(new[] { "Bob", "Alice", "Cid", "Dee" }, Labels("playerName"));
            // The local player's row shows its own mass: no bodies yet.
            Assert.Equal(new[] { "200", "0", "100", "50" }, Labels("playerScore"));
            Assert.Equal(new[] { "9" }, Labels("totalPlayersNumberLabel"));
        }

        [Fact]
        public void TheZoneEventsStartTheBattleRoyaleTimerAndTheZoneDrawer()
        {
            Play();
            var init = OnServerInitializedBRZoneManager.Create();
            // The zone manager has to be initialised before the waiting state can show a timer or
            // a drawer.
            init.ZoneSize = new Vector2(100, 100);
            Server(init);
            var waiting = OnServerSetWaitingForZoneMovingState.Create();
            (waiting.NewCenter, waiting.NewRadius, waiting.TimeToStartMovingZone, waiting.ZoneNumber) = (new Vector2(10, 5), 20, 30, 1);
            Server(waiting);
            // With 30 seconds to start, the label already reads 29 after Server's five frames, and
            // 28 after sixty more.
            Assert.Equal(new[] { "29" }, Labels("timerDynamicText"));
            EngineLoop.Step(60);
            Assert.Equal(new[] { "28" }, Labels("timerDynamicText"));
            var nextZone = (Component)Object.FindObjectOfType(typeof(BRPointedZoneDrawer));
            // The drawer for the next zone moves to NewCenter (10, 5), and its line is shown.
            Assert.Equal(new Vector3(10, 5), nextZone.transform.position);
            Assert.True(nextZone.GetComponent<LineRenderer>().enabled);

            var moving = OnServerSetMovingZoneState.Create();
            moving.TimeOfMovingZone = 10;
            Server(moving);
            Assert.Equal(new[] { "The zone is moving!" }, Labels("notificationText"));
        }

        [Fact]
        public void ADropAlertShowsItsMarker()
        {
            Play();
            var alert = DropAlertEvent.Create();
            (alert.Position, alert.Time, alert.Radius, alert.DropPosition) = (new Vector2(30, 0), 10, 5, new Vector2(31, 1));
            Server(alert);
            EngineLoop.Step(60);
            // The alert's 10 seconds read 9 after Server's five frames plus sixty more.
            Assert.Equal(new[] { "9" }, Labels("timerText"));
        }

        [Fact]
        public void TheDamageEventsFlashTheHud()
        {
            Play();
            var flash = ((Component)Object.FindObjectOfType(typeof(Valdalia.UI.PlayerDamageSignalizationSystemClient))).GetComponent<CanvasGroup>();
            Server(ApplySingleDamageSignalization.Create(BoltNetwork.Server, Bolt.ReliabilityModes.Unreliable));
            // A single damage event flashes at once, and 30 frames later the flash has faded to 0.
            Assert.True(flash.alpha > 0.5f);
            EngineLoop.Step(30);
            Assert.Equal(0f, flash.alpha);

            Server(StartDamageSignalization.Create(BoltNetwork.Server));
            EngineLoop.Step(60);
            // The started signal keeps the flash above 0.2 for as long as it runs, and the stop
            // event clears it within Server's five frames.
            Assert.True(flash.alpha > 0.2f);
            Server(StopDamageSignalization.Create(BoltNetwork.Server));
            Assert.Equal(0f, flash.alpha);
        }

        [Fact]
        public void GameOverOpensThePostGamePopupAfterItsDelayAndReloadsAchievementsAndBonusesFromTheMetaServer()
        {
            Play();
            // Meanwhile the meta server has recorded the second achievement and bonus plays.
            metaServer.Dispose();
            var state = JObject.Parse(File.ReadAllText(stateFile));
            foreach (var user in state["users"].Values())
            {
                // Achievement 2 is given progress 10 and enabled, which the later reload must show
                // as complete.
                user["achievements"].Single(a => (int)a["id"] == 2)["currentProgress"] = 10;
                user["achievements"].Single(a => (int)a["id"] == 2)["isEnabled"] = true;
                user["bonuses"].Single(b => (int)b["id"] == 2)["leftPlayCount"] = 4;
            }
            File.WriteAllText(stateFile, state.ToString());
            metaServer = TestMetaServer.Start(stateFile, port: metaServer.Port);

            var over = BRPlayerGameOver.Create(BoltNetwork.Server);
            (over.Place, over.IsDeadByPlayer, over.PlayerKillerName, over.TotalPlayersInGame, over.Score) = (8, false, "", 9, 150);
            Server(over);
            EngineLoop.Step(100);
            // The popup is still absent 105 frames after the event (Server's five plus 100) and
            // present after 20 more, which brackets its delay.
            Assert.DoesNotContain("PostGamePopup", Screen());
            EngineLoop.Step(20);
            Assert.Contains("PostGamePopup", Screen());

            // The number animation counts up over several frames, so the test steps until it
            // reaches the sent score of 150.
            StepUntil(() => Labels("scoreUINumberAnimation").SequenceEqual(new[] { "150" }), Screen);
            Assert.Equal(new[] { "8", "9" }, Labels("placeUINumberAnimation").Concat(Labels("totalPlaceText")));
            // The reload from the restarted meta server is asynchronous, so the test steps until
            // achievement 2 is complete.
            StepUntil(() => scene.Container.Resolve<AchievementHolder>().GetAchievementDataById(2).IsComplete, Screen);
            Assert.Equal(4, scene.Container.Resolve<BonusHolder>().GetBonusDataById(2).LeftPlayCount);
        }

        [Fact]
        public void ExitSendsTheLeaveRequestAndTheServersLeaveStatusGoesToLeaveGame()
        {
            Play();
            // Settings, then leave, then yes is the UI path that sends ClientLeaveGame.
            Do("click settingButton");
            Do("click leaveGameButton");
            Do("click yesButton");
            Assert.Equal((int)ExitGameStatus.Leave, BoltSimulator.Received(BoltNetwork.Server).OfType<ClientLeaveGame>().Single().LeaveStatus);

            // A disconnection that carries a PlayerLeaveGame token must lead to loading and then
            // the start menu, never to reconnection.
            BoltSimulator.Disconnect(BoltNetwork.Server, new GameDisconnectionToken((int)DisconnectionStatus.PlayerLeaveGame));
            EngineLoop.Step(5);
            Assert.StartsWith("LoadingScreenView", Screen());
            Assert.DoesNotContain("Reconnecting", Screen());
            StepUntil(() => Screen().StartsWith("StartMenuScreenView"), Screen);
        }

        [Fact]
        public void ADroppedConnectionGoesToReconnectionWhichRejoinsTheSessionAndTheMatch()
        {
            Play();
            // A disconnection with no token counts as a dropped connection, which shows the
            // Reconnecting header.
            BoltSimulator.Disconnect(BoltNetwork.Server);
            EngineLoop.Step(5);
            Assert.Contains("hederText: \"Reconnecting\"", Screen());

            StepUntil(() => BoltNetwork.Server != null, Screen);
            // After the client reconnects, the server has to replicate the player again before the
            // game screen returns.
            Replicate();
            Assert.StartsWith("GameScreenView", Screen());
        }

        [Fact]
        public void ABodyGoneRightAfterLeavingADropDoesNotCountAsTakingIt()
        {
            Play();
            var body = BoltSimulator.Replicate<IPlayerBodyState>(BoltPrefabs.ValdaliaPlayerBody, new PlayerBodyToken(1)).GetComponent<PlayerBody>();
            var drop = BoltNetwork.Instantiate(Resources.Load<GameObject>("BoltPrefabs/Drop"));
            // The body rests on the drop for two frames so the client registers the contact.
            body.transform.position = drop.transform.position;
            EngineLoop.Step(2);
            // The body leaves the drop in the frame that it goes.
            body.transform.position = new Vector3(50, 0);
            Object.Destroy(body.gameObject);
            // A single frame stepped with Time.fixedDeltaTime follows the body's removal, and two
            // ordinary frames come after it.
            EngineLoop.Step(1, Time.fixedDeltaTime);
            EngineLoop.Step(2);

            bool taken = false;
            Action take = () => taken = true;
            // The handler is subscribed only around the drop's destruction, so it can catch only a
            // pickup reported for this drop.
            UIDropPointerObjectHelper.OnLocalPlayerPickedUpDrop += take;
            Object.Destroy(drop.gameObject);
            EngineLoop.Step();
            UIDropPointerObjectHelper.OnLocalPlayerPickedUpDrop -= take;
            Assert.False(taken);
        }

        /// <summary>The server raises the event on the client; a few frames follow.</summary>
        private static void Server(Bolt.Event evnt)
        {
            BoltSimulator.Raise(BoltNetwork.Server, evnt);
            // Five frames let the client handle the event and update the views before a test reads
            // Screen().
            EngineLoop.Step(5);
        }

        /// <summary>The texts of the shown labels of that name, top to bottom.</summary>
        private static string[] Labels(string name) =>
            Screen().Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith(name + ": "))
                .Select(line => line.Substring(name.Length + 3).TrimEnd('"')).ToArray();

        /// <summary>A part of the first inventory cell of the game screen.</summary>
        private static T CellPart<T>(string name) where T : Component =>
            ((Component)Object.FindObjectOfType(typeof(GameScreenView))).GetComponentsInChildren<Transform>()
            .First(t => t.name == "firstCell").GetComponentsInChildren<T>().First(c => c.name == name);

        /// <summary>Joins, and the match starts.</summary>
        private ValdaliaPlayer Play()
        {
            var player = Join();
            // LobbyStartMatch is what moves the client from the lobby to the game screen.
            Server(LobbyStartMatch.Create());
            return player;
        }

        private ValdaliaPlayer Join()
        {
            // The skin is changed before play, so the token sent on connect carries the chosen
            // skin.
            Do("click nextSkinButton");
            Do("click playButton");
            // The connection is asynchronous, so the test steps frames until Bolt reports a
            // server.
            StepUntil(() => BoltNetwork.Server != null, Screen);
            return Replicate();
        }

        /// <summary>The server sends the client its player, as it attaches it: no item in the cells, none selected, nothing buffered.</summary>
        private static ValdaliaPlayer Replicate()
        {
            // The initialiser empties every cell, its buffered slot and the selection. Tests that
            // fill a cell therefore start from known state.
            var player = BoltSimulator.Replicate<IPlayerState>(BoltPrefabs.ValdaliaPlayer, new UserToken("Alice", 1, 1, "uid"), true, state =>
            {
                state.InventoryData.SelectedSlotIndex = -1;
                for (int i = 0; i < state.InventoryCells.Length; i++)
                {
                    state.InventoryCells[i].ItemId = state.InventoryData.BufferedSlots[i] = -1;
                    state.InventoryCells[i].CellState = (int)PlayerInventoryCellState.Empty;
                }
            }).GetComponent<ValdaliaPlayer>();
            // Five frames let the client attach the replicated player and build its views.
            EngineLoop.Step(5);
            return player;
        }
    }
}
