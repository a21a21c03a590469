/*
 * Kills player bodies and records who killed them. Each kill fires an
 * ApplySingleDamageSignalizationSignal, then calls BeKilled on the body, and stores on the
 * victim's PlayerData whether another player ate it and the killer's name. The overload taking a
 * destroyer body finds that body's player through PlayersContainer and passes it to the player
 * overload. When a player is found, the player overload also credits that player in game
 * statistics with the eaten body and its mass. The name-only overload marks the death as not
 * caused by another player, and DestroyOwnBody only calls BeEaten, with no signal and no
 * PlayerData change.
 */
using Zenject;

namespace Valdalia
{
    public class BodyDestroyer : IBodyDestroyer
    {
        private const string Tag = "BodyDestroyer";

        private readonly PlayersContainer playersContainer;
        private readonly IGameStatistics gameStatistics;
        private readonly SignalBus signalBus;

        public BodyDestroyer(PlayersContainer playersContainer, IGameStatistics gameStatistics, SignalBus signalBus)
        {
            this.playersContainer = playersContainer;
            this.gameStatistics = gameStatistics;
            this.signalBus = signalBus;
        }

        public void DestroyEnemyBody(IPlayerBody destroyableBody, ValdaliaPlayer player)
        {
            // A missing player, for example a destroyer whose PlayerId is not in PlayersContainer,
            // still gets the body killed, but no killer name or statistics are recorded.
            if (player == null)
            {
                Logger.Warning("BodyDestroyer: player is null");
                DestroyEnemyBody(destroyableBody);
                return;
            }
            // The killer name goes onto the victim's PlayerData, while statistics are keyed by the
            // destroyer's user id.
            Destroy(destroyableBody, true, player.UserData.Name);
            gameStatistics.SetPlayerEatBody(player.UserData.Id);
            gameStatistics.SetPlayerCollectedMass(player.UserData.Id, destroyableBody.MassValue);
        }

        public void DestroyEnemyBody(IPlayerBody destroyableBody, IPlayerBody destroyer)
        {
            var player = playersContainer.GetPlayer(destroyer.PlayerId);
            DestroyEnemyBody(destroyableBody, player);
        }

        public void DestroyEnemyBody(IPlayerBody destroyableBody, string destroyerName)
        {
            Destroy(destroyableBody, false, destroyerName);
        }

        /// <summary>
        /// Losing your own body uses BeEaten instead of BeKilled and skips the damage signal and
        /// the death info.
        /// </summary>
        public void DestroyOwnBody(IPlayerBody destroyableBody)
        {
            destroyableBody.BeEaten();
        }

        void Destroy(IPlayerBody destroyableBody, bool isOtherPlayerAteYou, string playerName)
        {
            // A null body stops here, so nothing is signalled, killed or recorded.
            if (destroyableBody.IsNull())
            {
                return;
            }

            DestroyEnemyBody(destroyableBody);

            // The victim is found by the body's own PlayerId, so a body whose player is not
            // registered is still killed but gets no death info.
            var player = playersContainer.GetPlayer(destroyableBody.PlayerId);
            if (player == null)
            {
                return;
            }

            player.PlayerData.SetIsOtherPlayerAteYou(isOtherPlayerAteYou);
            player.PlayerData.SetPlayerKillerName(playerName);
        }

        void DestroyEnemyBody(IPlayerBody playerBody)
        {
            // The signal fires before BeKilled, so listeners receive the body before it is killed.
            SendApplySingleDamage(playerBody);
            playerBody.BeKilled();
        }

        void SendApplySingleDamage(IPlayerBody playerBody)
        {
            signalBus.Fire(new ApplySingleDamageSignalizationSignal(playerBody));
        }
    }
}
