using static Tests.ClientWorld;

namespace Tests
{
    /// <summary>
    /// The client's scene as the start builds it, against the meta-server stand-in on a free loopback port, driven
    /// through the device commands with simulated frames. The server serves the bundled text one version ahead, with
    /// its own text for the name tip.
    /// </summary>
    public sealed class ClientStartTests : IDisposable
    {
        private const string ServerNameTip = "Your nickname";

        private readonly string folder = Directory.CreateTempSubdirectory("client-start").FullName;
        private readonly MetaServerHost metaServer;
        private readonly SceneContext scene;

        public ClientStartTests()
        {
            string serverData = TestMetaServer.CopyData(folder);
            var text = JObject.Parse(File.ReadAllText(Path.Combine(Program.ResourcesPath(), "Localization", "LocalizationText.json")));
            text["version"] = ((int)text["version"] + 1).ToString();
            text["playerNameTipText"] = ServerNameTip;
            File.WriteAllText(Path.Combine(serverData, "localization.json"), text.ToString());
            var state = new JObject
            {
                ["users"] = new JObject
                {
                    ["zed"] = new JObject
                    {
                        ["name"] = "Zed",
                        ["matches"] = new JArray(new JObject { ["matchId"] = "m1", ["score"] = 900, ["place"] = 1, ["time"] = DateTime.UtcNow })
                    }
                }
            };
            File.WriteAllText(Path.Combine(folder, "meta-state.json"), state.ToString());
            metaServer = TestMetaServer.Start(Path.Combine(folder, "meta-state.json"), serverData);

            // A player who gave a name on this device before; the device keeps no sign-in.
            string device = Directory.CreateDirectory(Path.Combine(folder, "device")).FullName;
            File.WriteAllText(Path.Combine(device, "PlayerPrefs.json"), "{ \"PlayerName\": \"Alice\" }");
            scene = Boot(device, metaServer.Port);
        }

        public void Dispose()
        {
            metaServer.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LaunchSignsInAGuestAndReachesTheMainMenuWithThePlayersName()
        {
            string menu = Screen();

            Assert.Contains("nameField [input] \"Alice\"", menu);
            Assert.Contains($"playerNameTipTextLabel: \"{ServerNameTip}\"", menu);
            Assert.False(string.IsNullOrEmpty(scene.Container.Resolve<SocialDataHolder>().Id));
            // A new user's achievements, loaded from the meta server: each at zero.
            Assert.Equal("Matches played: 0 of 1", scene.Container.Resolve<AchievementHolder>().GetAchievementDataById(1).AchievementProgressText);
        }

        [Fact]
        public void MainMenuButtonsOpenTheirScreensAndBackReturns()
        {
            Do("click topPlayersButton");
            StepUntil(() => Screen().Contains("playerNameText: \"Zed\""), Screen);
            Assert.Matches("playerScoreText: \" *900\"", Screen());
            Do("click backToMainMenuButton");
            Assert.StartsWith("StartMenuScreenView", Screen());

            Do("click wikiButton");
            Assert.Contains("cellTextLabel: \"Speed\"", Screen());
            Do("click backButton");
            Assert.StartsWith("StartMenuScreenView", Screen());

            Do("click skinLibraryButton");
            Assert.Contains("skinNameText: \"Hunter\"", Screen());
            Do("click backButton");
            Assert.StartsWith("StartMenuScreenView", Screen());

            Do("click settingsButton");
            Assert.StartsWith("SettingsScreenView", Screen());
            Do("key Escape");
            Assert.StartsWith("StartMenuScreenView", Screen());
        }

        [Fact]
        public void PlayWithNoServerToFindEndsInTheGameNotFoundPopup()
        {
            Do("click nextSkinButton");
            Do("click playButton");
            Assert.StartsWith("AnimatingTutorialView", Screen());

            StepUntil(() => Screen().Contains("notificationText: \"No game found\""), Screen);
            Assert.StartsWith("StartMenuScreenView", Screen());
        }

        [Fact]
        public void PlayWithTheMetaServerDownShowsTheMetaServerErrorPopup()
        {
            metaServer.Dispose();
            Do("click nextSkinButton");
            Do("click playButton");

            StepUntil(() => Screen().Contains("BasePopup"), Screen);
            Assert.Contains("notificationText: \"The game server does not answer\"", Screen());
            // Its button gives up the search: back to the main menu.
            Do("click RetryButton");
            StepUntil(() => Screen().StartsWith("StartMenuScreenView"), Screen);
        }

        [Fact]
        public void ANewGuestIsOfferedABonusSkinOnlyWithABonusPlayLeft()
        {
            Assert.DoesNotContain(4, SkinsOffered(scene));

            // Another meta server whose new users start with a play of the Guardian's bonus, and a new device.
            string seedFile = Path.Combine(folder, "meta-data", "seed.json");
            var seed = JObject.Parse(File.ReadAllText(seedFile));
            seed["bonuses"].Single(b => (int)b["id"] == 1)["leftPlayCount"] = 1;
            File.WriteAllText(seedFile, seed.ToString());
            using var metaWithTheBonus = TestMetaServer.Start(dataFolder: Path.GetDirectoryName(seedFile));
            var device = Directory.CreateDirectory(Path.Combine(folder, "another-device")).FullName;
            Assert.Contains(4, SkinsOffered(Boot(device, metaWithTheBonus.Port)));
        }

        /// <summary>The skins the main menu's picker shows as the player steps through them all with <c>&gt;</c>.</summary>
        private static List<int> SkinsOffered(SceneContext scene)
        {
            var offered = new List<int>();
            scene.Container.Resolve<IPlayerSkinPicker>().OnSkinChanged += args => offered.Add(args.SkinId);
            for (int i = 0; i < 6; i++) Do("click nextSkinButton");
            return offered;
        }
    }
}
