/*
 * Checks single client rules, each through the game's own classes. A temporary folder serves as
 * both engine resource roots, assets are written into it as JSON and loaded by name, and views are
 * built from their prefab resources by a per-test DiContainer. The localization base maps
 * lowercase keys to capitalized texts, so a label reading "Header" or "Several" shows that the
 * text went through localization under the expected key. Two tests boot the whole client scene
 * against the local meta server and drive it through ClientWorld's Do and Screen.
 */
using System.Reflection;
using UnityEngine.UI;
using Valdalia.Analytics;
using Valdalia.Localization;
using Valdalia.Meta;
using Valdalia.UI;
using Valdalia.UI.Popup;
using Valdalia.UI.Popup.Settings;
using Valdalia.UI.Settings;
using static Tests.ClientWorld;

namespace Tests
{
    /// <summary>
    /// The client rules that the first commit got wrong, each through the game's own classes.
    /// </summary>
    public sealed class ClientSlipTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("client-slips").FullName;
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test starts with a
        /// container that holds only its own self-binding.
        /// </summary>
        private readonly DiContainer container = new DiContainer();
        /// <summary>
        /// Set only by Boot; tests that never boot leave it null, hence the null-conditional call
        /// in Dispose.
        /// </summary>
        private MetaServerHost metaServer;

        public ClientSlipTests()
        {
            EngineLoop.Setup(folder, folder);
            LocalizationDataBase.Instance.SetLocalizationBase(new Dictionary<string, string>
            {
                ["header"] = "Header", ["bottom"] = "Bottom", ["one"] = "One", ["several"] = "Several",
            });
        }

        public void Dispose()
        {
            BoltNetwork.ShutdownImmediate();
            metaServer?.Dispose();
            // The localization database is a shared instance, so its base is emptied to keep these
            // texts out of later tests.
            LocalizationDataBase.Instance.SetLocalizationBase(new Dictionary<string, string>());
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes path.json into the resource folder and then loads it; a second call with the same
        /// path overwrites the file before loading.
        /// </summary>
        private T Asset<T>(string path, string json) where T : Object
        {
            File.WriteAllText(Path.Combine(folder, path + ".json"), json);
            return Resources.Load<T>(path);
        }

        /// <summary>A view from its (placeholder) prefab, injected before it wakes, as the prefab's PrefabInjector does.</summary>
        private T View<T>(params Object[] settings) where T : Component
        {
            // Each settings object is bound under its runtime type, so the view's injected fields
            // of those types resolve. Binding T a second time in one test would make two bindings,
            // and Resolve would throw, so each test calls View once.
            foreach (var s in settings)
                container.BindInstances(s);
            container.Bind<T>().FromComponentInNewPrefabResource(typeof(T).Name).AsSingle();
            return container.Resolve<T>();
        }

        /// <summary>The placeholder prefab's child that stands for the view's field of that name.</summary>
        private static T Part<T>(Component view, string field) where T : Component =>
            Array.Find(view.GetComponentsInChildren<T>(), part => part.name == field);

        /// <summary>The client scene of the start at its main menu, with the meta-server stand-in on a free loopback port.</summary>
        private SceneContext Boot()
        {
            // The host is stored before booting, so Dispose stops it even if the boot throws.
            metaServer = TestMetaServer.Start();
            return ClientWorld.Boot(folder, metaServer.Port);
        }

        [Fact]
        public void StartMenuSettingsTapIsForwardedOnceAndGooglePlayLabelsReadTheirOwnTexts()
        {
            var view = View<StartMenuScreenView>(
                Asset<StartMenuScreenSettings>("StartMenu", "{'googlePlayButtonStartMenuHeaderText': 'header', 'googlePlayButtonStartMenuBottomText': 'bottom'}"),
                ScriptableObject.CreateInstance<SkinLibraryScreenSettings>());
            int opened = 0;
            view.OnSettingsButtonClicked += () => opened++;

            // Invoking onClick counts as one tap, and the counter must then read exactly 1.
            Part<Button>(view, "settingsButton").onClick.Invoke();
            view.SetSkinSprite(Resources.Load<Material>("Body"), null, false);
            view.Open();

            Assert.Equal(1, opened);
            // The keys 'header' and 'bottom' from the settings asset pass through localization and
            // give "Header" and "Bottom"; the labels are read after Open.
            Assert.Equal("Header", Part<Text>(view, "googlePlayButtonHeaderTextLabel").text);
            Assert.Equal("Bottom", Part<Text>(view, "googlePlayButtonBottomTextLabel").text);
        }

        [Fact]
        public void PostGamePopupShowsTheSeveralAchievementsTextsForSeveral()
        {
            var popup = View<PostGamePopupView>(Asset<PostGamePopupSettings>("PostGame",
                "{'oneAchievementUnlockedHeaderText': 'one', 'severalAchievementsUnlockedHeaderText': 'several', 'oneAchievementUnlockedBottomText': 'one', 'severalAchievementsUnlockedBottomText': 'several'}"));

            // True asks for the several-achievements texts. 'several' localizes to "Several",
            // while the one-achievement keys would give "One".
            popup.SetAchievementText(true);

            Assert.Equal("Several", Part<Text>(popup, "achievementHeaderText").text);
            Assert.Equal("Several", Part<Text>(popup, "achievementBottomText").text);
        }

        [Fact]
        public void TwoButtonPopupStylesItsSecondButtonWithTheSecondButtonStyle()
        {
            // A button prefab written as JSON: a Button on the root and a Text on a child named
            // Label, which the popup settings name as basePopupButtonPrefab.
            Asset<GameObject>("PopupButton", "{'components': [{'$type': 'UnityEngine.UI.Button'}], 'children': [{'name': 'Label', 'components': [{'$type': 'UnityEngine.UI.Text'}]}]}");
            var popup = View<PopupView>(Asset<PopupSettings>("Popup",
                "{'basePopupButtonPrefab': 'PopupButton', 'buttonTextStyle': {'fontSize': 20}, 'secondButtonTextStyle': {'fontSize': 30}}"));

            popup.Initialize("Leave?", "Yes", null, "No", null);

            var buttons = Part<Transform>(popup, "buttonContainer");
            // Font size 20 comes from buttonTextStyle and 30 from secondButtonTextStyle, so equal
            // sizes would show that the second style was not used.
            Assert.Equal(20, buttons.GetChild(0).GetComponentInChildren<Text>().fontSize);
            Assert.Equal(30, buttons.GetChild(1).GetComponentInChildren<Text>().fontSize);
        }

        [Fact]
        public void ADropGetsItsPointerAfterAPickUpWasTaken()
        {
            container.BindInstance(new PlayersContainer());
            container.BindInstance(ScriptableObject.CreateInstance<DropAnimationSettings>());
            container.BindFactory<UIPickUpTutorialPointer, UIPickUpTutorialPointerFactory>().FromComponentInNewPrefabResource("UI/UIPickUpPointer");
            var injector = new GameObject().AddComponent<PrefabInjectorInstaller>();
            // Injected before InstallBindings, in the same order SceneContext uses for each
            // installer.
            container.Inject(injector);
            injector.InstallBindings();
            UITutorialPointerManager.Create(Asset<UITutorialPointersSettings>("Pointers", "{'pointerDropsText': 'one'}"));
            UITutorialPointerManager.Instance.SetupPickUpTutorial(container.Resolve<UIPickUpTutorialPointerFactory>());
            BoltLauncher.StartClient();
            EngineLoop.Step();
            // Inside the try, a private static Action field is read by reflection and invoked; a
            // null field would make the Invoke throw.
            try
            {
                // The local player took a pick-up: what UIPickUpPointerObjectHelper tells when its pick-up goes.
                ((Action)typeof(UIPickUpPointerObjectHelper).GetField(nameof(UIPickUpPointerObjectHelper.OnLocalPlayerPickedUpPickUp),
                    BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Invoke();
                BoltNetwork.Instantiate(Resources.Load<DropEntity>("Drop").gameObject);

                var pointer = Assert.IsType<UIPickUpTutorialPointer>(Object.FindObjectOfType(typeof(UIPickUpTutorialPointer)));
                // The pointer's text comes from pointerDropsText 'one', localized to "One".
                Assert.Equal("One", Part<Text>(pointer, "textField").text);
            }
            finally
            {
                // The pointer manager's Instance is static, so it is disposed even on failure to
                // keep it out of later tests.
                UITutorialPointerManager.Instance.Dispose();
                BoltNetwork.ShutdownImmediate();
            }
        }

        [Fact]
        public void TheFirstCompletedAchievementIsRecordedAsTheNewUnlock()
        {
            Asset<AchievementData>("Achievement4", "{'achievementId': 4}");
            var loader = new AchievementLoader(new AnalyticsSystem(null, null, null),
                Asset<AchievementHolder>("Achievements", "{'achievementsData': ['Achievement4']}"));

            // Progress 1 of a target of 1 on an enabled achievement marks it completed, and id 4
            // matches the only AchievementData the holder lists.
            loader.UpdateAchievements(new[] { new AchievementDTO { Id = 4, CurrentProgress = 1, TargetProgress = 1, IsEnabled = true } });

            Assert.Equal(4, loader.IdOfNewUnlockedAchievement);
        }

        [Fact]
        public void ASavedSkinThatNoLongerExistsGivesWayToTheLastUnlockedSkin()
        {
            Asset<SkinData>("Skin10", "{'skinId': 10}");
            Asset<SkinData>("Skin20", "{'skinId': 20}");
            var saved = ScriptableObject.CreateInstance<SavedPlayerData>();
            // Id 99 matches neither listed skin, 10 or 20.
            saved.SetSkinID(99);
            var achievements = Asset<AchievementHolder>("Achievements", "{}");
            var picker = new PlayerSkinPicker(Asset<BodySettings>("Body", "{'playerAchievementSkins': ['Skin10', 'Skin20']}"), saved,
                new AchievementLoader(new AnalyticsSystem(null, null, null), achievements), achievements, Asset<BonusHolder>("Bonuses", "{}"));
            int chosen = -1;
            picker.OnSkinChanged += args => chosen = args.SkinId;

            picker.SetCurrentSkin();

            // 20 is the last skin in playerAchievementSkins; the picker both reports it and writes
            // it back to the saved data.
            Assert.Equal(20, chosen);
            Assert.Equal(20, saved.SkinID);
        }

        [Fact]
        public void TheSkinLibraryOpensOnTheSavedSkinWhoseIdIsNotItsPosition()
        {
            var scene = Boot();
            // The shipped skins are listed in the order of their ids; listed backwards, the Hunter (id 1) is fifth.
            Array.Reverse(scene.Container.Resolve<BodySettings>().GetAllSkins());
            // Array.Reverse above works in place, so the test counts on GetAllSkins returning the
            // array that the settings keep.
            scene.Container.Resolve<SavedPlayerData>().SetSkinID(1);

            Do("click skinLibraryButton");

            // The info panel shows the selected skin: the Hunter is the one that starts with Speed.
            Assert.Contains("startAbilityNameText: \"Speed\"", Screen());
        }

        [Fact]
        public void TheBattleEndEventCarriesThePeakMassOfTheMatch()
        {
            Boot();
            BoltSimulator.OfferSession("match", new ServerRoomToken(true, Resources.Load<NetworkMatchSettings>("Settings/NetworkMatchSettings").MatchConnectionVersion));
            Do("click nextSkinButton");
            Do("click playButton");
            StepUntil(() => BoltNetwork.Server != null, Screen);
            BoltSimulator.Replicate<IPlayerState>(BoltPrefabs.ValdaliaPlayer, new UserToken("Alice", 1, 1, "uid"), true);
            BoltSimulator.Raise(BoltNetwork.Server, LobbyStartMatch.Create());
            var body = BoltSimulator.Replicate<IPlayerBodyState>(BoltPrefabs.ValdaliaPlayerBody, new PlayerBodyToken(1)).GetComponent<PlayerBody>();
            body.state.Size = 4;
            EngineLoop.Step(30);
            // The peak is read at size 4 after 30 steps. The body then shrinks to size 2, so
            // MaxMass must be this earlier value, not the final one.
            float peak = body.MassValue * UIConstants.MagicMassMultiplayer;
            body.state.Size = 2;
            EngineLoop.Step(30);

            // The server drops the player who chose to leave; the analytics stand-ins write the events to the console.
            var console = Console.Out;
            var log = new StringWriter();
            // Console output is captured only around the disconnect and is restored in the
            // finally, so later output is not swallowed.
            Console.SetOut(log);
            try
            {
                BoltSimulator.Disconnect(BoltNetwork.Server, new GameDisconnectionToken((int)DisconnectionStatus.PlayerLeaveGame));
                EngineLoop.Step(5);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains($"MaxMass={peak}", log.ToString());
        }

        [Fact]
        public void AnItemCountdownEndsWhenItsBarEmptiesAndStopsItsFade()
        {
            var cell = Object.Instantiate(Resources.Load<InventoryCell>("InventoryCell"));
            cell.Setup(ScriptableObject.CreateInstance<UISettings>());
            cell.SetState(PlayerInventoryCellState.ContainsActiveItem);
            // One second of bar time; the 66 steps that follow must run it out.
            cell.SetBarAnimationTime(1f);

            EngineLoop.Step(66);

            // Alpha 1 shows the fade stopped at full opacity, and fill 0 shows the bar emptied.
            Assert.Equal(1f, Part<CanvasGroup>(cell, "pickUpImageCanvasGroup").alpha);
            Assert.Equal(0f, Part<Image>(cell, "progressBarImage").fillAmount);
        }

        [Fact]
        public void EnteringTheActiveUsableStateHoldsOffASecondTap()
        {
            var cell = Object.Instantiate(Resources.Load<InventoryCell>("InventoryCell"));
            cell.Setup(ScriptableObject.CreateInstance<UISettings>());
            int uses = 0;
            cell.OnCellClicked += () => uses++;
            EngineLoop.Step();

            cell.SetState(PlayerInventoryCellState.ContainsItemReadyToUse);
            Part<Button>(cell, "cellButton").onClick.Invoke();
            // The second tap comes right after the cell enters the active usable state, and it
            // must not count.
            cell.SetState(PlayerInventoryCellState.ContainsActiveItemWhichCanBeUsed);
            Part<Button>(cell, "cellButton").onClick.Invoke();
            Assert.Equal(1, uses);

            // After 60 steps the hold-off is over, and a third tap counts again.
            EngineLoop.Step(60);
            Part<Button>(cell, "cellButton").onClick.Invoke();
            Assert.Equal(2, uses);
        }

        [Fact]
        public void EffectPictogramPopsInWithTheScaleInEase()
        {
            var cell = Object.Instantiate(Resources.Load<EffectPictogramCell>("EffectPictogramCell"));
            cell.Setup(ScriptableObject.CreateInstance<UISettings>(), Asset<EffectPictogramsSettings>("Pictograms",
                "{'appearingAnimationScaleInEndValue': 3, 'appearingAnimationScaleInTime': 1, 'appearingAnimationScaleInEase': 'Linear', 'appearingAnimationScaleOutEase': 'InCubic'}"));

            cell.Prepare(ScriptableObject.CreateInstance<BulletEffectData>());
            // Scale-in is set to reach 3 over 1 second with Linear ease, while scale-out uses
            // InCubic, so using the wrong ease would not land on the expected 2. The assertion
            // compares to 2 decimal places.
            EngineLoop.Step(30);

            Assert.Equal(2f, Part<Image>(cell, "appearingAnimationImage").transform.localScale.x, 2);
        }

        [Fact]
        public void DebugOverlayTogglesWhenTheFourthFingerLands()
        {
            var debug = new GameObject("Debug").AddComponent<DebugGUI>();
            // Bound before Inject so that the injection can resolve a BuildSettings.
            container.BindInstance(ScriptableObject.CreateInstance<BuildSettings>());
            container.Inject(debug);
            // Three fingers are held still, then a fourth begins this frame; the toggle must fire
            // when the fourth finger lands.
            for (int i = 0; i < 3; i++)
                Device.Touch(new Vector2(i * 100, 0), TouchPhase.Stationary);
            Device.Touch(new Vector2(300, 0), TouchPhase.Began);
            EngineLoop.Step();

            Assert.True((bool)typeof(DebugGUI).GetField("isGUIEnabled", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(debug));
        }
    }
}
