using System.Collections.Concurrent;
using System.Net;
using System.Threading;
using Valdalia.Networking;

namespace Tests
{
    /// <summary>
    /// The server scene as the start builds it on the shipped data (assets given here written over it), with MainServer
    /// held back: the test opens the room and starts the match. Its meta server is the stand-in on a free loopback port,
    /// except match results, which go to a recorder here. Players join as remote clients through the game's own path.
    /// </summary>
    internal sealed class ServerWorld : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("server-world").FullName;
        private readonly MetaServerHost metaServer;
        private readonly HttpListener matchUploads = new HttpListener();

        public ServerWorld(params (string Asset, string Json)[] assets)
        {
            int uploadPort = TestMetaServer.FreePort();
            string metaState = Path.Combine(folder, "meta-state.json");
            File.WriteAllText(metaState, "{\"users\": {\"Ann\": {\"name\": \"Ann\"}, \"Bob\": {\"name\": \"Bob\"}}}");
            metaServer = TestMetaServer.Start(metaState);
            matchUploads.Prefixes.Add($"http://127.0.0.1:{uploadPort}/");
            matchUploads.Start();
            new Thread(RecordUploads) { IsBackground = true }.Start();

            var resources = Path.Combine(folder, "Resources");
            Copy(Program.ResourcesPath(), resources);
            foreach (var (asset, json) in assets)
            {
                File.WriteAllText(Path.Combine(resources, asset + ".json"), json);
            }

            EngineLoop.Setup(resources, folder);
            Container = ServerScene.Build(new JObject
            {
                ["MetaServerCheckUserDataUri"] = $"http://127.0.0.1:{metaServer.Port}/user/check", ["MetaServerPostUserDataUri"] = $"http://127.0.0.1:{uploadPort}/user/match"
            }.ToString()).Container;
            ((MainServer)Object.FindObjectOfType(typeof(MainServer))).enabled = false;
            var launcher = Container.Resolve<INetworkLauncherServer>();
            launcher.OnBoltStartDone += () => launcher.UpdateServerInfo(true);
            launcher.StartConnection(null);
            StepUntil(() => launcher.IsServerRoomOpen);
        }

        public DiContainer Container { get; }

        /// <summary>The match results the server uploaded, as sent.</summary>
        public ConcurrentQueue<JObject> MatchUploads { get; } = new ConcurrentQueue<JObject>();

        /// <summary>A remote client joins with a user the meta server knows; its player and first body are the game's.</summary>
        public (ValdaliaPlayer Player, BoltConnection Client) Join(string name)
        {
            var client = BoltSimulator.Connect(new UserToken(name, 0, 0, name));
            var players = Container.Resolve<PlayersContainer>();
            StepUntil(() => players.GetRealPlayers().Any(p => p.UserData.UserUID == name));
            return (players.GetRealPlayers().Single(p => p.UserData.UserUID == name), client);
        }

        /// <summary>Starts the match as the lobby does when it is full: the bodies meet the others again, then the game state.</summary>
        public void StartMatch()
        {
            Container.Resolve<PlayerBodyCollisionSwitcher>().SetTriggersIgnore(false);
            Container.Resolve<BaseState<GameStateServer>.Factory>().Create().Start();
        }

        public void Dispose()
        {
            BoltNetwork.ShutdownImmediate();
            metaServer.Dispose();
            matchUploads.Close();
            Directory.Delete(folder, true);
        }

        /// <summary>Copies the folder's files, in their subfolders, over those of the other.</summary>
        public static void Copy(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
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
    }
}
