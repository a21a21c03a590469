/*
 * Turns contact with food into body growth on the server. Eat gives the body that touched the food
 * its mass, scaled by the player's size effect and capped at the body settings' MaxFoodMass.
 * EatEvenly instead splits the food's raw mass equally across all of a player's bodies. Both paths
 * mark the food eaten and report collected mass to IGameStatistics. The signal overloads only
 * unpack a signal and forward to these methods.
 */
using UnityEngine;

namespace Valdalia
{
    public class FoodEater
    {
        private const string Tag = nameof(FoodEater);
        private readonly PlayerSettings playerSettings;
        private readonly PlayersContainer playersContainer;
        private readonly IGameStatistics gameStatistics;

        public FoodEater(PlayerSettings playerSettings, PlayersContainer playersContainer, IGameStatistics gameStatistics)
        {
            this.playerSettings = playerSettings;
            this.playersContainer = playersContainer;
            this.gameStatistics = gameStatistics;
        }

        public void Eat(EatBulletSignal signal)
        {
            var bodyEater = signal.EaterBody;
            var eatableObject = signal.EatableObject;
            Eat(bodyEater, eatableObject);
        }

        public void EatEvenly(EatFoodEvenlySignal signal)
        {
            var player = signal.Player;
            var eatableObject = signal.EatableObject;
            EatEvenly(player, eatableObject);
        }

        public void Eat(IPlayerBody bodyEater, IEatableObject eatableBody)
        {
            if (bodyEater.IsNull() || eatableBody.IsNull())
            {
                GameLogger.Error($"{Tag}: Eat NullReferenceException with <{bodyEater}> <{eatableBody}>");
                return;
            }
            
            // The food stays uneaten when the eater's player is not registered in
            // PlayersContainer.
            var player = playersContainer.GetPlayer(bodyEater.PlayerId);
            if (player != null)
            {
                AddMass(bodyEater, eatableBody, player);
                // BeEaten is called even when AddMass added nothing because the player was already
                // at the cap.
                eatableBody.BeEaten();
            }
        }

        public void EatEvenly(ValdaliaPlayer player, IEatableObject eatableBody)
        {
            if (eatableBody.IsNull())
            {
                GameLogger.Error($"{Tag}: EatEvenly NullReferenceException with <eatableBody>");
                return;
            }

            if (player == null)
            {
                GameLogger.Error($"{Tag}: EatEvenly NullReferenceException with <player>");
                return;
            }

            var bodies = player.PlayerBodyContainer.Bodies;
            // Each body gets an equal share, e.g. mass 12 across 3 bodies gives 4 to each. The
            // food is consumed and its full mass reported only when the player has at least one
            // body.
            var massToAdd = eatableBody.MassValue / bodies.Count;
            if (bodies.Count > 0)
            {
                foreach (var body in bodies)
                {
                    body.ChangeSizeArea(massToAdd);
                }

                eatableBody.BeEaten();
                gameStatistics.SetPlayerCollectedMass(player.UserData.Id, eatableBody.MassValue);
            }
        }

        private void AddMass(IPlayerBody bodyEater, IEatableObject eatableBody, ValdaliaPlayer player)
        {
            var playerMass = player.PlayerData.Mass;
            var effects = player.PlayerEffects;
            var sizeEffectValue = effects.SizeEffect;

            // The cap applies to the player's total mass, not the touching body's. With
            // MaxFoodMass 100, mass 95, food 10 and SizeEffect 0.2, massToAdd is 10 + 2 = 12,
            // trimmed to 5, and 5 is what gets reported. At 100 or above, nothing is added or
            // reported.
            if (playerMass < playerSettings.body.MaxFoodMass)
            {
                var massToAdd = eatableBody.MassValue + (eatableBody.MassValue * sizeEffectValue);

                if (playerMass + massToAdd > playerSettings.body.MaxFoodMass)
                {
                    massToAdd = playerSettings.body.MaxFoodMass - playerMass;
                }

                bodyEater.ChangeSizeArea(massToAdd);
                gameStatistics.SetPlayerCollectedMass(bodyEater.PlayerId, massToAdd);
            }
        }
    }
}
