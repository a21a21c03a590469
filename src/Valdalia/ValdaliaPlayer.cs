/*
 * The networked player entity, built on a Bolt EntityBehaviour. On Attached it builds PlayerData
 * and UserData from the attach token. On the owner it also creates the inventory, effects and
 * collision handlers and fires game over once the body container empties. On other peers it
 * mirrors the replicated effect mask onto every body. The owner writes the summed body mass to
 * PlayerData every tenth server frame, and it stores input directions from executed commands in
 * LastInput. The controller queues the InputManager direction every simulation step and reports
 * mass through OnMassUpdated. Connect and disconnect are announced on the injected SignalBus.
 */
using Bolt;

using UnityEngine;
using UnityEngine.UI;

using Zenject;
using System;
using Valdalia.Utility;
using BoltInternal;

namespace Valdalia
{
    public class ValdaliaPlayer : EntityBehaviour<IPlayerState>
    {
        public event Action<int> OnLeaderboardPositionChange;
        public event Action<float> OnMassUpdated;
        public event Action<int> OnMergeTimeChanged;

        #region Dependancies

        /// <summary>
        /// These are filled by Zenject through Construct.
        /// </summary>
        private SignalBus signalBus;
        private LevelObjectData levelObjectData;
        private PlayerCollisionEffectApplier playerCollisionEffectApplier;
        private BodySettings bodySettings;

        #endregion

        /// <summary>
        /// This stays null until SetupInputManager is called, and AddInputCommandToQueue reads it
        /// every controller step.
        /// </summary>
        private InputManager inputManager;
        private PlayerVfxHandlerClient playerVfxHandlerClient;
        
        public BoltConnection Connection { get; private set; }
        public UserData UserData { get; private set; }
        public PlayerData PlayerData { get; private set; }

        public PlayerInventoryHandlerServer PlayerInventoryHandlerServer { get; private set; }
        public PlayerEffectsDataContainerServer PlayerEffectsDataContainerServer { get; private set; }
        public PlayerBulletHandlerServer PlayerBulletHandlerServer { get; private set; }
        public PlayerBodyContainer PlayerBodyContainer { get; private set; }
        public PlayerEffects PlayerEffects { get; private set; }
        public PlayerCollisionDataServer PlayerCollisionDataServer { get; private set; }
        public PlayerBodyBoundsCalculator PlayerBodyBoundsCalculator { get; private set; }

        public PlayerInventoryClient PlayerInventoryClient { get; private set; }
        public PlayerEffectsDataContainerClient PlayerEffectsDataContainerClient { get; private set; }
        
        public bool IsDead { get; private set; }
        public bool IsNpc { get; private set; }
        public Vector2 LastInput { get; private set; }
        [Inject]
        public void Construct(SignalBus signalBus, LevelObjectData levelObjectData, BodySettings bodySettings)
        {
            this.signalBus = signalBus;
            this.levelObjectData = levelObjectData;
            this.bodySettings = bodySettings;
        }

        void Awake()
        {
            PlayerEffects = GetComponent<PlayerEffects>();
            // The body container is created in Awake so that it exists before Attached subscribes
            // to OnEmpty.
            PlayerBodyContainer = new PlayerBodyContainer();
        }

        void OnDestroy()
        {
            // Detached fires the same signal, so one player can announce its disconnection twice.
            signalBus.Fire(new PlayerDisconnectedSignal(this));
        }

        public override void SimulateOwner()
        {
            // This throttles the mass update to frames 0, 10, 20 and so on.
            if (BoltNetwork.ServerFrame % 10 == 0) 
            {
                var playerMass = CalculatePlayerMass();
                PlayerData.SetMass(playerMass);
            }
        }

        public override void SimulateController()
        {
            // The mass report runs before this step's input command is queued.
            CheckPlayerMassUpdated();
            AddInputCommandToQueue();
        }

        public void SetConnection(BoltConnection connection)
        {
            Connection = connection;
        }

        public void SetIsNpc(bool isNpc)
        {
            IsNpc = isNpc;
        }

        public void SetupPlayerInventoryClient(UISettings uISettings)
        {
            // This reads the Bolt state, so it can only be used once the entity is attached.
            PlayerInventoryClient = new PlayerInventoryClient(state, levelObjectData, uISettings);
        }

        public void SetBulletHandlerServer(PlayerBulletHandlerServer playerBulletHandlerServer)
        {
            PlayerBulletHandlerServer = playerBulletHandlerServer;
        }

        public void SetPlayerBodyBoundsCalculator(PlayerBodyBoundsCalculator playerBodyBoundsCalculator)
        {
            PlayerBodyBoundsCalculator = playerBodyBoundsCalculator;
        }

        public void SetIsDead(bool isDead)
        {
            IsDead = isDead;
        }

        public void KillAllBodies()
        {
            var bodies = PlayerBodyContainer.Bodies;
            // Walking from last to first keeps unvisited indices valid if BeEaten removes bodies
            // from the list.
            for (var i = bodies.Count - 1; i >= 0; --i)
            {
                bodies[i].BeEaten();
            }
        }

        public void SetupInputManager(InputManager inputManager)
        {
            this.inputManager = inputManager;
        }

        public void SetLastInput(Vector2 lastInput)
        {
            LastInput = lastInput;
        }

        public void SetMergeTime(int mergeTime)
        {
            // Only the owner writes MergeTime, and the controller learns of it through the
            // callback set in ControlGained.
            if (entity.isOwner)
            {
                state.MergeTime = mergeTime;
            }
        }

        public override void Attached()
        {
            PlayerData = new PlayerData();

            var userToken = (UserToken)entity.attachToken;
            // The controlling peer sees its own uncensored name, and every other peer sees the
            // censored one.
            var userName = entity.hasControl ? userToken.UserName : userToken.CensoredName;
            UserData = new UserData(userToken.UserId, userToken.SkinId, userToken.UserUID, userName);

            if (entity.isOwner)
            {
                ResetInventoryData();

                var skinData = bodySettings.GetSkinBySkinId(userToken.SkinId);
                
                // Inventory and passive slot counts come from the skin chosen in the attach token.
                PlayerInventoryHandlerServer = new PlayerInventoryHandlerServer(state.InventoryData, skinData.InventorySlotsCount, state.InventoryCells);
                PlayerEffectsDataContainerServer = new PlayerEffectsDataContainerServer(state.PlayerEffectsData, this, skinData.PassiveSlotsCount);
                PlayerCollisionDataServer = new PlayerCollisionDataServer();
                playerCollisionEffectApplier = new PlayerCollisionEffectApplier(PlayerCollisionDataServer, PlayerEffectsDataContainerServer);

                // Game over is only detected on the owner, when its last body leaves the
                // container.
                PlayerBodyContainer.OnEmpty += BodyHandler_OnEmpty;
            }

            if (entity.hasControl)
            {
                PlayerData.SetIsLocal(true);
            }

            // Every non-owner peer, the controlling client included when it does not own the
            // entity, mirrors effects from the replicated mask.
            if (!entity.isOwner)
            {
                PlayerEffectsDataContainerClient = new PlayerEffectsDataContainerClient(levelObjectData);
                PlayerEffectsDataContainerClient.OnAddEffectOnBody += PlayerEffectsDataContainerClient_OnAddEffectOnBody;
                PlayerEffectsDataContainerClient.OnRemoveEffectOnBody += PlayerEffectsDataContainerClient_OnRemoveEffectOnBody;

                // The mask is re-parsed each time the replicated property changes.
                state.AddCallback("PlayerEffectsData.EffectMask", () => 
                {
                    PlayerEffectsDataContainerClient.ParseMask(state.PlayerEffectsData.EffectMask);
                });
            }

            signalBus.Fire(new PlayerConnectedSignal(this));
        }

        public override void Detached()
        {
            if (entity.isOwner)
            {
                // These handlers exist only on the owner, which is why disposal is limited to it.
                PlayerInventoryHandlerServer.Dispose();
                playerCollisionEffectApplier.Dispose();
                PlayerBodyContainer.OnEmpty -= BodyHandler_OnEmpty;
            }

            signalBus.Fire(new PlayerDisconnectedSignal(this));
        }

        public override void ControlGained()
        {
            // Only the controlling peer receives leaderboard position and merge-time updates.
            state.AddCallback("LeaderboardData.PlayerPosition", () =>
            {
                OnLeaderboardPositionChange?.Invoke(state.LeaderboardData.PlayerPosition);
            });

            state.AddCallback("MergeTime", MergeTimeChanged);
        }

        public override void ExecuteCommand(Command command, bool resetState)
        {
            if (entity.isOwner)
            {
                // Only the owner records input, and resetState is not used.
                if (command is InputPlayerCommand inputCommand)
                {
                    LastInput = inputCommand.Input.Direction;
                }
            }
        }
        
        private void CheckPlayerMassUpdated()
        {
            // The null check skips computing mass when nobody listens, on the same ten-frame
            // cadence the owner uses.
            if (BoltNetwork.ServerFrame % 10 == 0 && OnMassUpdated != null)
            {
                var playerMass = CalculatePlayerMass();
                OnMassUpdated?.Invoke(playerMass);
            }
        }

        private void AddInputCommandToQueue()
        {
            var inputCommand = InputPlayerCommand.Create();
            inputCommand.Input.Direction = inputManager.Direction;
            entity.QueueInput(inputCommand);
        }

        private void ResetInventoryData()
        {
            // -1 marks an empty selection and empty buffered slots.
            state.InventoryData.SelectedSlotIndex = -1;
            var inventorySlots = state.InventoryData.BufferedSlots;
            for (int i = 0, count = inventorySlots.Length; i < count; ++i)
            {
                inventorySlots[i] = -1;
            }
        }

        private float CalculatePlayerMass()
        {
            var playerMass = 0f;
            var bodies = PlayerBodyContainer.Bodies;
            for (int i = 0, count = bodies.Count; i < count; ++i)
            {
                // A player with no bodies has a mass of 0.
                playerMass += bodies[i].MassValue;
            }

            return playerMass;
        }

        private void MergeTimeChanged()
        {
            OnMergeTimeChanged?.Invoke(state.MergeTime);
        }

        private void PlayerEffectsDataContainerClient_OnRemoveEffectOnBody(int localId)
        {
            foreach (var body in PlayerBodyContainer.Bodies)
            {
                // Removing an effect from the mask disables it on every body the player has.
                body.DisableVfx(localId, false);
            }
        }

        private void PlayerEffectsDataContainerClient_OnAddEffectOnBody(VfxData vfxData)
        {
            foreach (var body in PlayerBodyContainer.Bodies)
            {
                body.EnableVfx(vfxData);
            }
        }

        void BodyHandler_OnEmpty()
        {
            // Game over is fired through SignalBusGarage.SignalBus, not the injected signalBus.
            SignalBusGarage.SignalBus.Fire(new PlayerGameOverSignal(this));
        }
    }
}
