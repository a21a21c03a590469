using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MetaServerStandIn;
using Newtonsoft.Json.Linq;
using Toolset.StateMachine;
using UnityEngine;
using Valdalia;
using Valdalia.Networking;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The server as GameInstallerServer joins it, on a running Bolt server with the room open, its meta server the
    /// stand-in on a free loopback port, except match results, which go to a recorder here. Players join as remote
    /// clients through the game's own connection path; settings assets not given are blank.
    /// </summary>
    internal sealed class ServerWorld : IDisposable
    {
        private readonly string resources = Directory.CreateTempSubdirectory("server-world").FullName;
        private readonly MetaServerHost metaServer;
        private readonly HttpListener matchUploads = new HttpListener();

        public ServerWorld(params (string Asset, string Json)[] settings)
        {
            int port = FreePort(), uploadPort = FreePort();
            string metaState = Path.Combine(resources, "meta-state.json");
            File.WriteAllText(metaState, "{\"users\": {\"Ann\": {\"name\": \"Ann\"}, \"Bob\": {\"name\": \"Bob\"}}}");
            metaServer = new MetaServerHost(port, metaState);
            metaServer.Start();
            matchUploads.Prefixes.Add($"http://127.0.0.1:{uploadPort}/");
            matchUploads.Start();
            new Thread(RecordUploads) { IsBackground = true }.Start();

            Write("MetaServerSettings", File.ReadAllText(Path.Combine(RepositoryRoot(), "Assets", "Resources", "Settings", "MetaServerSettings.json"))
                .Replace($":{MetaServerHost.DefaultPort}/user/match", $":{uploadPort}/user/match").Replace($":{MetaServerHost.DefaultPort}/", $":{port}/"));
            Write("BoltPrefabs/ValdaliaPlayer", "{\"components\": [{\"$type\": \"PrefabInjector\"}, {\"$type\": \"Valdalia.ValdaliaPlayer\"}, {\"$type\": \"Valdalia.PlayerEffects\"}]}");
            Write("BoltPrefabs/ValdaliaPlayerBody", @"{""components"": [{""$type"": ""PrefabInjector""}, {""$type"": ""UnityEngine.CircleCollider2D"", ""isTrigger"": true},
                {""$type"": ""Valdalia.PlayerPhysicalBody"", ""bodyObjectTransform"": ""#Body""},
                {""$type"": ""Valdalia.PlayerBody"", ""bodySkin"": ""#Body"", ""bodyUI"": ""#UI"", ""playerPhysicalBody"": ""#"", ""bodyTrigger"": ""#"", ""bodyGameObject"": ""#Body"", ""vfxTransform"": ""#Body""}],
                ""children"": [{""name"": ""Body"", ""components"": [{""$type"": ""Valdalia.BodyRenderer""}, {""$type"": ""Valdalia.BodySkin""}]},
                    {""name"": ""UI"", ""components"": [{""$type"": ""UnityEngine.Canvas""}, {""$type"": ""Valdalia.BodyUI"", ""playerNameCanvas"": ""#UI""}]}]}");
            Write("BodySettings", "{\"playerAchievementSkins\": [\"Skin\"]}");
            Write("Skin", "{\"$type\": \"Valdalia.SkinData\", \"skinId\": 3}");
            Write("PhysicsSettings", "{\"dangerCheckerPrefab\": \"DangerChecker\"}");
            foreach (var (asset, json) in settings)
            {
                Write(asset, json);
            }
            EngineLoop.Setup(resources, resources);

            var scene = new GameObject("SceneContext");
            scene.SetActive(false);
            Scene = scene.AddComponent<SceneContext>();
            Scene.MonoInstallers.Add(scene.AddComponent<PrefabInjectorInstaller>());
            Scene.MonoInstallers.Add(scene.AddComponent<GameInstallerServer>());
            Container.BindInstances(new[] { typeof(PlayerSettings), typeof(BodySettings), typeof(PhysicsSettings), typeof(LevelObjectData),
                typeof(GameCameraSettings), typeof(BulletsSettings), typeof(AchievementPickUpsContainer), typeof(EffectsSpawnerSettings),
                typeof(DropData), typeof(DropSpawnSettings), typeof(BRStagesSetting), typeof(FoodRegenerationSettings), typeof(FoodQuadSettings),
                typeof(BRZoneSettings), typeof(LevelSettings), typeof(Valdalia.Settings.MetaServerSettings), typeof(Valdalia.Settings.BRMatchSettings),
                typeof(Valdalia.Settings.NetworkConnectionSettings), typeof(Valdalia.Settings.NetworkMatchSettings),
                typeof(Valdalia.Settings.SessionGameCounterSettings), typeof(Valdalia.Settings.BRImitationPlayersConnectionSettings),
                typeof(Valdalia.Settings.NPCSettings), typeof(Valdalia.Settings.NpcPriorityLevelsSettings) }.Select(Asset).ToArray());
            scene.SetActive(true);
            var launcher = Container.Resolve<INetworkLauncherServer>();
            launcher.OnBoltStartDone += () => launcher.UpdateServerInfo(true);
            launcher.StartConnection(null);
            StepUntil(() => launcher.IsServerRoomOpen);
        }

        public SceneContext Scene { get; }

        public DiContainer Container => Scene.Container;

        /// <summary>The match results the server uploaded, as sent.</summary>
        public ConcurrentQueue<JObject> MatchUploads { get; } = new ConcurrentQueue<JObject>();

        /// <summary>A remote client joins with a user the meta server knows; its player and first body are the game's.</summary>
        public (ValdaliaPlayer Player, BoltConnection Client) Join(string name)
        {
            var client = BoltSimulator.Connect(new UserToken(name, 3, 0, name));
            var players = Container.Resolve<PlayersContainer>();
            StepUntil(() => players.GetRealPlayers().Any(p => p.UserData.UserUID == name));
            return (players.GetRealPlayers().Single(p => p.UserData.UserUID == name), client);
        }

        public void StartMatch() => Container.Resolve<BaseState<GameStateServer>.Factory>().Create().Start();

        /// <summary>Steps frames until the condition holds, letting the meta server's answers arrive.</summary>
        public static void StepUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(10))
                {
                    throw new TimeoutException("the server did not get there");
                }

                EngineLoop.Step();
                Thread.Sleep(2);
            }
        }

        public void Dispose()
        {
            BoltNetwork.ShutdownImmediate();
            metaServer.Dispose();
            matchUploads.Close();
            Directory.Delete(resources, true);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void RecordUploads()
        {
            try
            {
                while (true)
                {
                    var context = matchUploads.GetContext();
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        MatchUploads.Enqueue(JObject.Parse(reader.ReadToEnd()));
                    }

                    using (var writer = new StreamWriter(context.Response.OutputStream))
                    {
                        writer.Write("{\"isSuccess\": true}");
                    }
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
            }
        }

        private Object Asset(Type type)
        {
            if (!File.Exists(Path.Combine(resources, type.Name + ".json")))
            {
                Write(type.Name, "{}");
            }

            return Resources.Load(type.Name, type);
        }

        private void Write(string path, string json)
        {
            var file = Path.Combine(resources, path + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }

        private static string RepositoryRoot()
        {
            var directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(directory.FullName, "Assets", "Resources")))
            {
                directory = directory.Parent;
            }

            return directory.FullName;
        }
    }
}
