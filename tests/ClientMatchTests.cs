using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Host;
using MetaServerStandIn;
using Newtonsoft.Json.Linq;
using Toolset.ConfigLoader;
using UnityEngine;
using UnityEngine.UI;
using Valdalia;
using Valdalia.Settings;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The client's match jobs: the client scene of the start, with the meta-server stand-in on a free loopback port,
    /// joins a session the Bolt stand-in offers and plays the server's part (replicated entities, server events,
    /// disconnection), with simulated frames.
    /// </summary>
    public sealed class ClientMatchTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("client-match").FullName;
        private readonly MetaServerHost metaServer;
        private readonly SceneContext scene;

        public ClientMatchTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            metaServer = new MetaServerHost(port, Path.Combine(folder, "meta-state.json"));
            metaServer.Start();

            // The shipped data, with named art for the selected inventory cell (the shipped art is blank), and the
            // inventory cells' RectTransform, which their pulse tweens (the shipped prefab leaves it out).
            string resources = Path.Combine(folder, "Resources");
            foreach (var file in Directory.GetFiles(Program.ResourcesPath(), "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(resources, Path.GetRelativePath(Program.ResourcesPath(), file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            Patch(resources, "Settings/UI/UISettings", data => data["inventoryCellSelectedOuterButtonSprite"] = "Art/SelectedCell");
            Patch(resources, "UI/Screens/GameScreenView", data =>
            {
                foreach (var cell in data.SelectTokens("$..children[?(@.name =~ /Cell$/)].components"))
                {
                    ((JArray)cell).AddFirst(new JObject { ["$type"] = "UnityEngine.RectTransform" });
                }
            });

            File.WriteAllText(Path.Combine(folder, "PlayerPrefs.json"), "{ \"PlayerName\": \"Alice\" }");
            EngineLoop.Setup(resources, folder);
            Resources.Load<MetaServerSettings>("Settings/MetaServerSettings");
            scene = ClientScene.Build(ConfigLoaderFactory.Create().GetConfig<ConfigAssetAttribute, ConfigFieldAttribute>()
                .Replace($":{MetaServerHost.DefaultPort}/", $":{port}/"));
            StepUntil(() => Screen().StartsWith("StartMenuScreenView"));
            BoltSimulator.OfferSession("match", new ServerRoomToken(true, Resources.Load<NetworkMatchSettings>("Settings/NetworkMatchSettings").MatchConnectionVersion));
        }

        public void Dispose()
        {
            BoltNetwork.ShutdownImmediate();
            metaServer.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PlayJoinsTheOfferedSessionWithTheNameAndSkinAndOpensTheLobby()
        {
            var player = Join();
            var token = (UserToken)BoltNetwork.Server.ConnectToken;
            Assert.Equal(("Alice", scene.Container.Resolve<SavedPlayerData>().SkinID), (token.UserName, token.SkinId));
            Assert.StartsWith("BRLobbyScreenView", Screen());
        }

        [Fact]
        public void LobbyCountdownShowsItsSecondsAndTheMatchStartOpensTheGameScreen()
        {
            Join();
            var countdown = LobbyStartCountdown.Create();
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
            var bodies = new[] { new Vector2(-3, 1), new Vector2(5, 1) }.Select(position =>
            {
                var body = BoltSimulator.Replicate<IPlayerBodyState>(BoltPrefabs.ValdaliaPlayerBody, new PlayerBodyToken(1)).GetComponent<PlayerBody>();
                body.transform.position = position;
                body.state.Size = 2;
                return body;
            }).ToList();
            EngineLoop.Step(180);

            Assert.Equal(2, player.PlayerBodyContainer.BodyCount);
            Assert.Equal(new Vector2(1, 1), (Vector2)Camera.main.transform.position);
            var mass = bodies.Sum(b => b.MassValue);
            Console.WriteLine(Screen());
            Console.WriteLine(mass);
            Assert.Contains($"scoreText: \"{(int)(mass * UIConstants.MagicMassMultiplayer)}\"", Screen());
        }

        private static void Server(Bolt.Event evnt)
        {
            BoltSimulator.Raise(BoltNetwork.Server, evnt);
            EngineLoop.Step(5);
        }

        [Fact]
        public void InventoryStateChangesShowInTheInventoryViewAndATapSendsTheUseItemEvent()
        {
            var player = Play();
            var cell = player.state.InventoryCells[0];
            cell.TotalNumberOfUse = cell.RemainNumberOfUse = 1;
            cell.ItemId = 0;
            cell.CellState = (int)PlayerInventoryCellState.ContainsItemReadyToUse;
            EngineLoop.Step();
            var uiSettings = scene.Container.Resolve<UISettings>();
            Assert.Equal(uiSettings.InventoryButtonColorLvl1, CellPart<Image>("backgroundImage").color);
            Assert.Equal(1f, CellPart<CanvasGroup>("pickUpImageCanvasGroup").alpha);
            Assert.True(CellPart<Button>("cellButton").enabled);

            player.state.InventoryData.SelectedSlotIndex = 0;
            Assert.Same(Resources.Load<Sprite>("Art/SelectedCell"), CellPart<Image>("progressBarImage").sprite);

            CellPart<Button>("cellButton").onClick.Invoke();
            EngineLoop.Step();
            Assert.Equal(0, BoltSimulator.Received(BoltNetwork.Server).OfType<OnClientUsedItem>().Single().ItemIndex);

            cell.ItemId = -1;
            cell.CellState = (int)PlayerInventoryCellState.Empty;
            EngineLoop.Step();
            Assert.Equal(uiSettings.InventoryButtonColorEmpty, CellPart<Image>("backgroundImage").color);
            Assert.Equal(0f, CellPart<CanvasGroup>("pickUpImageCanvasGroup").alpha);
            Assert.False(CellPart<Button>("cellButton").enabled);
        }

        /// <summary>A part of the first inventory cell of the game screen.</summary>
        private static T CellPart<T>(string name) where T : Component =>
            ((Component)Object.FindObjectOfType(typeof(GameScreenView))).GetComponentsInChildren<Transform>()
            .First(t => t.name == "firstCell").GetComponentsInChildren<T>().First(c => c.name == name);

        private static void Patch(string resources, string asset, Action<JObject> change)
        {
            var file = Path.Combine(resources, asset + ".json");
            var data = JObject.Parse(File.ReadAllText(file));
            change(data);
            File.WriteAllText(file, data.ToString());
        }

        /// <summary>Joins, and the match starts.</summary>
        private ValdaliaPlayer Play()
        {
            var player = Join();
            Server(LobbyStartMatch.Create());
            return player;
        }

        private ValdaliaPlayer Join()
        {
            Do("click nextSkinButton");
            Do("click playButton");
            StepUntil(() => BoltNetwork.Server != null);
            // As the server attaches it: no item in the cells, none selected, nothing buffered.
            var player = BoltSimulator.Replicate<IPlayerState>(BoltPrefabs.ValdaliaPlayer, new UserToken("Alice", 1, 1, "uid"), true, state =>
            {
                state.InventoryData.SelectedSlotIndex = -1;
                for (int i = 0; i < state.InventoryCells.Length; i++)
                {
                    state.InventoryCells[i].ItemId = state.InventoryData.BufferedSlots[i] = -1;
                    state.InventoryCells[i].CellState = (int)PlayerInventoryCellState.Empty;
                }
            }).GetComponent<ValdaliaPlayer>();
            EngineLoop.Step(5);
            return player;
        }

        private static void Do(string command)
        {
            DeviceCommands.Run(command, Console.Out);
            EngineLoop.Step(5);
        }

        private static string Screen()
        {
            var output = new StringWriter();
            DeviceCommands.Run("dump", output);
            return output.ToString();
        }

        private static void StepUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < TimeSpan.FromSeconds(30))
            {
                EngineLoop.Step();
                Thread.Sleep(1);
            }

            Assert.True(done(), Screen());
        }
    }
}
