/*
 * Creates and wires server-side players. CreatePlayer gives each user token a sequential id and
 * spawns the player through Bolt. It then adds a bullet handler, a server bounds calculator,
 * special abilities, client control, a body lifetime handler and a PlayerAOI component registered
 * with ManagerAOI and the ignore-collision system. Restart resets the id counter, so a new game
 * numbers players from 0 again.
 */
using UnityEngine;

namespace Valdalia
{
    public class PlayerFactoryServer : IPlayerFactoryServer
    {
        /// <summary>
        /// Next id to hand out. Example: three players get 0, 1 and 2, and after Restart the next
        /// player gets 0.
        /// </summary>
        private int uniqueId;

        private readonly BulletsSettings bulletsSettings;
        private readonly ManagerAOI managerAOI;
        private readonly IPlayerPOISwitcher playerPOISwitcher;
        private readonly PlayerBodiesIgnorCollisionSystem playerBodiesIgnoreCollisionSystem;
        private readonly ISpecialAbilityApplier specialAbilityApplier;


        public PlayerFactoryServer(BulletsSettings bulletsSettings, ManagerAOI managerAOI,
            IPlayerPOISwitcher playerPOISwitcher, PlayerBodiesIgnorCollisionSystem playerBodiesIgnoreCollisionSystem,
            ISpecialAbilityApplier specialAbilityApplier)
        {
            this.bulletsSettings = bulletsSettings;
            this.managerAOI = managerAOI;
            this.playerPOISwitcher = playerPOISwitcher;
            this.playerBodiesIgnoreCollisionSystem = playerBodiesIgnoreCollisionSystem;
            this.specialAbilityApplier = specialAbilityApplier;
        }

        public void Restart()
        {
            uniqueId = 0;
        }

        public ValdaliaPlayer CreatePlayer(BoltConnection connection, UserToken userData)
        {
            // The id is set on the token before Instantiate, which passes the token along with the
            // new entity.
            userData.SetUserId(uniqueId);
            uniqueId++;
            var newPlayer = BoltNetwork.Instantiate(BoltPrefabs.ValdaliaPlayer, userData).GetComponent<ValdaliaPlayer>();
            newPlayer.gameObject.layer = LayersConstants.PlayerAOILayer;

            var bulletHandlerServer = newPlayer.gameObject.AddComponent<PlayerBulletHandlerServer>();
            bulletHandlerServer.Setup(bulletsSettings);
            newPlayer.SetBulletHandlerServer(bulletHandlerServer);

            var playerBodyBoundsCalculator = new PlayerBodyBoundsCalculator(newPlayer.PlayerBodyContainer, isServer: true);
            newPlayer.SetPlayerBodyBoundsCalculator(playerBodyBoundsCalculator);

            var playerAOI = CreatePlayerAOI(newPlayer);
            managerAOI.AddAOI(playerAOI);

            specialAbilityApplier.ApplySpecialAbility(newPlayer);

            AssignClientControl(connection, newPlayer);
            AddLifeTimeHandler(newPlayer);

            return newPlayer;
        }

        /// <summary>
        /// A null connection leaves the player without a controlling client. Otherwise the
        /// connection's UserData points back at the player's entity.
        /// </summary>
        public void AssignClientControl(BoltConnection boltConnection, ValdaliaPlayer player)
        {
            if (boltConnection != null)
            {
                player.SetConnection(boltConnection);
                player.entity.AssignControl(boltConnection);
                boltConnection.UserData = player.entity;
            }
        }

        private void AddLifeTimeHandler(ValdaliaPlayer valdaliaPlayer)
        {
            var diceBodyLifeTimeHandler = valdaliaPlayer.gameObject.AddComponent<PlayerBodyLifeTimeHandler>();
            diceBodyLifeTimeHandler.Setup(valdaliaPlayer.PlayerBodyContainer);
        }

        private PlayerAOI CreatePlayerAOI(ValdaliaPlayer player)
        {
            // NetworkPOI is added next to PlayerAOI. The AOI receives the switcher's area enter
            // and exit checks as callbacks and is registered with the ignore-collision system.
            player.gameObject.AddComponent<NetworkPOI>();
            var newPlayerAOI = player.gameObject.AddComponent<PlayerAOI>();
            newPlayerAOI.AddCallbacks(playerPOISwitcher.CheckAreaEnter, playerPOISwitcher.CheckAreaExit);
            playerBodiesIgnoreCollisionSystem.AddPlayerAOI(newPlayerAOI);

            return newPlayerAOI;
        }
    }
}
