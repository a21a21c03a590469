/*
 * Checks server rules on a fresh ServerWorld per test, disposed at the end of each. Most tests set
 * up players with AnnWithTwoBodiesAndBob or ServerWorld.Join, act through signals, Bolt events or
 * server services, step frames, and then read what Ann's client was sent (BoltSimulator.Received),
 * the containers' state, or the match result the server uploads to the world's recorder. Devour
 * stands in for a Langolier touching a body by firing StartLangolierSignal directly. The
 * item-order test needs no world and works on an ItemContainer alone.
 */
namespace Tests
{
    /// <summary>Server rules that were mended, on the server scene with Ann (a remote client) and Bob.</summary>
    public class ServerSlipTests
    {
        [Fact]
        public void ALangolierLeavingOneOfTwoDevouredBodiesKeepsTheVictimsDamageAlertOn()
        {
            using var world = new ServerWorld();
            var (ann, annClient, bob) = AnnWithTwoBodiesAndBob(world);
            IPlayerBody devoured = ann.PlayerBodyContainer.Bodies[0], bobsBody = bob.PlayerBodyContainer.Bodies[0];
            // Bob gets the Langolier effect directly from its asset, so his body is the one that
            // does the devouring.
            Resources.Load<LangolierEffectData>("Objects/Effects/Langolier").Apply(bob, bob.gameObject, null);

            // Ann's first body is at the origin, so Bob's body sits one unit to its right; three
            // frames are enough for Ann's client to get exactly one StartDamageSignalization.
            bobsBody.SetPosition(devoured.Position + Vector2.right);
            EngineLoop.Step(3);
            Assert.Single(BoltSimulator.Received(annClient).OfType<StartDamageSignalization>());
            // Ann's second body (at x = 30) is now devoured too, before the first one is let go.
            Devour(world, ann.PlayerBodyContainer.Bodies[1]);
            // Moves Bob's body to x = -30, away from the first body, while the second stays
            // devoured, so no stop may reach Ann yet.
            bobsBody.SetPosition(devoured.Position + Vector2.right * -30);
            EngineLoop.Step(3);

            Assert.Empty(BoltSimulator.Received(annClient).OfType<StopDamageSignalization>());
            // Only after the last devoured body is released does exactly one
            // StopDamageSignalization arrive.
            world.Container.Resolve<SignalBus>().Fire(new StopLangolierSignal(ann.PlayerBodyContainer.Bodies[1]));
            Assert.Single(BoltSimulator.Received(annClient).OfType<StopDamageSignalization>());
        }

        [Fact]
        public void ADevouredBodyEatenAfterTwoLangoliersStartedOnItEndsItsDamageOnce()
        {
            using var world = new ServerWorld();
            var (ann, annClient, _) = AnnWithTwoBodiesAndBob(world);
            IPlayerBody eaten = ann.PlayerBodyContainer.Bodies[0], other = ann.PlayerBodyContainer.Bodies[1];
            // Two starts on the same body, as two Langoliers would send, plus one on Ann's other
            // body.
            Devour(world, eaten);
            Devour(world, eaten);
            Devour(world, other);

            // Eating the twice-started body must send no stop, because the other body is still
            // devoured.
            eaten.BeEaten();
            EngineLoop.Step();

            Assert.Empty(BoltSimulator.Received(annClient).OfType<StopDamageSignalization>());
            world.Container.Resolve<SignalBus>().Fire(new StopLangolierSignal(other));
            Assert.Single(BoltSimulator.Received(annClient).OfType<StopDamageSignalization>());
        }

        [Fact]
        public void TheZoneStopsAfterTheFinalZoneCloses()
        {
            // A single zone whose 0.25 timers and one-unit moving time all run out within the
            // stepping below.
            using var world = new ServerWorld(("Settings/BRZoneSettings", "{\"zoneRadiusRatiosInPercents\": [50], \"zoneReductionCount\": 1, " +
                "\"firstTimer\": 0.25, \"timeBeforeZoneStartMoving\": 0.25, \"timeBeforeLastZone\": 0.25, \"timeOfZoneMoving\": 1}"));
            var (_, annClient) = world.Join("Ann");
            world.StartMatch();

            // Twenty steps of 0.25 each, five in all, which is more than the timers above add up
            // to.
            EngineLoop.Step(20, 0.25f);

            // Ann hears of the waiting state for zone 1 and then zone 2, and nothing more; after
            // that the zone state is None.
            Assert.Equal(new[] { 1, 2 }, BoltSimulator.Received(annClient).OfType<OnServerSetWaitingForZoneMovingState>().Select(e => e.ZoneNumber));
            Assert.Equal(BRZoneState.None, world.Container.Resolve<BRZoneManagerServer>().CurrentBRZoneState);
        }

        [Fact]
        public void FoodSharedOverAllBodiesCountsWhollyAsCollectedMass()
        {
            using var world = new ServerWorld();
            var (ann, annClient, _) = AnnWithTwoBodiesAndBob(world);
            var pieceData = Resources.Load<PlayerPieceBodyData>("Objects/PlayerPiece");
            // The piece is placed at (0, 30), clear of the positions the helper gives the bodies.
            var piece = world.Container.Resolve<PlayerPieceBodyFactory>().CreatePieceBody(Vector2.up * 30, pieceData);

            world.Container.Resolve<SignalBus>().Fire(new EatFoodEvenlySignal(ann, piece));
            // Leaving the match makes the server upload Ann's result, which ServerWorld's recorder
            // puts in MatchUploads.
            var leave = ClientLeaveGame.Create();
            leave.LeaveStatus = (int)ExitGameStatus.Leave;
            BoltSimulator.Raise(annClient, leave);
            JObject match = null;
            StepUntil(() => world.MatchUploads.TryDequeue(out match));

            // The whole piece's mass, scaled by the UI multiplier and cast to int, though the
            // signal shared it over Ann's two bodies.
            Assert.Equal((int)(pieceData.MassValue * UIConstants.MagicMassMultiplayer), (int)match["totalMass"]);
        }

        [Fact]
        public void InvisibilityEndsOnContactBesideAnotherCollidableEffect()
        {
            using var world = new ServerWorld();
            var (ann, _, bob) = AnnWithTwoBodiesAndBob(world);
            Resources.Load<BaseEffectData>("Objects/Effects/Invisible").Apply(ann, ann.gameObject, null);
            // Gives Ann a second effect beside invisibility; the contact below must still end
            // invisibility.
            Resources.Load<LangolierEffectData>("Objects/Effects/Langolier").Apply(ann, ann.gameObject, null);
            Assert.True(ann.PlayerEffects.IsInvisible);

            // Bob's body is counted as touching Ann's, which alone must turn invisibility off.
            ann.PlayerCollisionDataServer.AddBody(bob.PlayerBodyContainer.Bodies[0]);

            Assert.False(ann.PlayerEffects.IsInvisible);
        }

        [Fact]
        public void TheMergeCountdownKeepsARunningBodyListedBeforeAnExpiredOne()
        {
            using var world = new ServerWorld();
            var (ann, _) = world.Join("Ann");
            world.StartMatch();
            ann.PlayerBodyContainer.Bodies[0].SetSizeArea(100);
            // With area 100 the single body can split; the fission leaves Ann with two bodies.
            world.Container.Resolve<BodySplitterServer>().BodiesBinaryFission(ann, Vector2.right, 1);

            // The second body's life time is reset; the merge countdown must keep following the
            // first one.
            ann.PlayerBodyContainer.Bodies[1].ResetLifeTime();
            EngineLoop.Step();

            Assert.Equal(2, ann.PlayerBodyContainer.BodyCount);
            // MergeTime is the first body's life time rounded up, e.g. 2.3 gives 3.
            Assert.Equal(Mathf.CeilToInt(ann.PlayerBodyContainer.Bodies[0].LifeTime), ann.state.MergeTime);
            Assert.True(ann.state.MergeTime > 0);
        }

        [Fact]
        public void OneUseOfABulletItemFiresOneBulletThatStopsAndIsGoneAfterAFewSeconds()
        {
            using var world = new ServerWorld();
            var (ann, annClient) = world.Join("Ann");
            world.StartMatch();
            var annsBody = ann.PlayerBodyContainer.Bodies[0];
            annsBody.SetSizeArea(100);
            var command = InputPlayerCommand.Create();
            command.Input.Direction = Vector2.right;
            // A movement input to the right, handled over the next two frames, gives the body a
            // direction for the bullet to take.
            BoltSimulator.QueueInput(annClient, ann.entity, command);
            EngineLoop.Step(2);
            var inventory = world.Container.Resolve<PlayerInventoryServer>();
            inventory.AddItem(ann, Resources.Load<InventoryItemData>("Objects/Items/EatingBullet"));
            var massBefore = annsBody.MassValue;
            inventory.UseItem(ann, 0);

            // Exactly one bullet exists after one use of the item.
            var bullet = Assert.Single(Resources.FindObjectsOfTypeAll<BulletBehaviour>())
                .GetComponent<BulletBody>();
            // The bullet's area is taken from the body's mass, compared to three decimal places.
            Assert.Equal(massBefore - bullet.Area, annsBody.MassValue, 3);
            Assert.True(bullet.PhysicalBody.Velocity.magnitude > 1f);
            EngineLoop.Step(300);
            // Unity's equality treats a destroyed object as null, so this holds once the bullet is
            // gone.
            Assert.True(bullet == null);
        }

        [Fact]
        public void ASplitIntoThreeOfAPlayerOneBodyBelowTheMaximumStopsAtTheMaximum()
        {
            using var world = new ServerWorld();
            var (ann, _) = world.Join("Ann");
            world.StartMatch();
            int maxBodies = world.Container.Resolve<PlayerSettings>().body.MaxBodies;
            // Runs maxBodies - 2 times; with the first body, Ann has one body fewer than the
            // maximum.
            for (int i = 1; i < maxBodies - 1; i++)
                world.Container.Resolve<BodyFactory>().CreateBody(ann, Vector2.right * 10 * i);
            var body = ann.PlayerBodyContainer.Bodies[0];
            body.SetSizeArea(100);

            // A split into three would add two bodies, one more than the maximum allows, so the
            // count must stop at the maximum.
            world.Container.Resolve<SignalBus>().Fire(new SplitActionSignal(null, body.GameObject, null, 3, 1f));

            Assert.Equal(maxBodies, ann.PlayerBodyContainer.BodyCount);
        }

        [Fact]
        public void UsingUpTheNewestOfThreeItemsKeepsTheOthersInTheirOrder()
        {
            var items = new ItemContainer(3);
            for (int i = 0; i < 3; i++)
                items.AddItem(ScriptableObject.CreateInstance<DefaultInventoryItemData>());

            // Removes the third item, the one added last.
            items.RemoveItem(2);

            // The first two slots still hold the first and second items, in that order.
            Assert.Equal(new[] { 1, 2 }, items.ItemSlots.Take(2).Select(item => item.itemNumber));
        }

        [Fact]
        public void ASplitPressSplitsTheSendersBodyWhateverPlayerIdItCarries()
        {
            using var world = new ServerWorld();
            var (ann, annClient) = world.Join("Ann");
            var (bob, _) = world.Join("Bob");
            world.StartMatch();
            ann.PlayerBodyContainer.Bodies[0].SetSizeArea(100);
            bob.PlayerBodyContainer.Bodies[0].SetSizeArea(100);

            var split = OnClientPressedSplitButton.Create();
            // The event names Bob's player but is raised from Ann's connection; only Ann's body
            // may split.
            split.PlayerId = bob.UserData.Id;
            BoltSimulator.Raise(annClient, split);
            EngineLoop.Step(2);

            Assert.Equal((2, 1), (ann.PlayerBodyContainer.BodyCount, bob.PlayerBodyContainer.BodyCount));
        }

        [Fact]
        public void AJoinAfterTheLobbyFellBelowTheMinimumStartsTheImitatedPlayerCountAgain()
        {
            using var world = new ServerWorld(("Settings/BRMatchSettings", "{\"minPlayers\": 2}"));
            world.Container.Resolve<BRMatchLauncher>().CreateMatch();
            var (_, annClient) = world.Join("Ann");
            var (_, bobClient) = world.Join("Bob");
            // With minPlayers 2, Bob's drop leaves the lobby below the minimum.
            BoltSimulator.Disconnect(bobClient);
            EngineLoop.Step(2);

            var bobAgain = BoltSimulator.Connect(new UserToken("Bob", 0, 0, "Bob"));
            StepUntil(() => bobAgain.GetPlayer() != null);
            // The count of ready updates sent so far, taken once Bob is back, so that only later
            // ones are counted.
            int sent = BoltSimulator.Received(annClient).OfType<BRServerUpdatePlayersReady>().Count();
            // Two hundred forty steps of 1/30, eight in all, during which more ready updates must
            // reach Ann.
            EngineLoop.Step(240, 1f / 30f);

            Assert.True(BoltSimulator.Received(annClient).OfType<BRServerUpdatePlayersReady>().Count() > sent);
        }

        private static (ValdaliaPlayer Ann, BoltConnection AnnClient, ValdaliaPlayer Bob) AnnWithTwoBodiesAndBob(ServerWorld world)
        {
            var (ann, annClient) = world.Join("Ann");
            var (bob, _) = world.Join("Bob");
            world.StartMatch();
            // Ann's bodies end up at x = 0 and x = 30 and Bob's at x = -30; one frame then applies
            // these positions.
            ann.PlayerBodyContainer.Bodies[0].SetPosition(Vector2.zero);
            world.Container.Resolve<BodyFactory>().CreateBody(ann, Vector2.right * 30);
            bob.PlayerBodyContainer.Bodies[0].SetPosition(Vector2.right * -30);
            EngineLoop.Step();
            return (ann, annClient, bob);
        }

        /// <summary>What a Langolier touching the body sends.</summary>
        private static void Devour(ServerWorld world, IPlayerBody body) =>
            world.Container.Resolve<SignalBus>().Fire(new StartLangolierSignal(body.GameObject, 0, 0, Resources.Load<PlayerPieceBodyData>("Objects/PlayerPiece")));
    }
}
