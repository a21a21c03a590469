/*
 * Bush that applies its ability to players who stay inside its trigger. Setup must run before the
 * physics callbacks, because it supplies the settings and the ability and sizes the body. Each
 * OnTriggerStay2D then calls IsPlayerAvailable, which looks the player up in PlayersContainer,
 * rejects bush-resistant players, and requires the player body to be larger than the bush and
 * centred inside it.
 */
using Valdalia.Settings;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [RequireComponent(typeof(BushBody))]
    public class Bush : MonoBehaviour
    {
        private const string Tag = nameof(Bush);

        private BushSettings bushSettings;
        private AbilityData abilityData;

        private PlayersContainer playersContainer;
        private IBushBody bushBody;


        [Inject]
        public void Construct(PlayersContainer playersContainer)
        {
            this.playersContainer = playersContainer;
        }

        private void Awake()
        {
            bushBody = GetComponent<IBushBody>();
        }


        /// <summary>
        /// This runs on every physics step while a collider stays inside, so the ability is applied
        /// repeatedly and not once per entry.
        /// </summary>
        private void OnTriggerStay2D(Collider2D other)
        {
            var playerBody = other.GetComponent<IPlayerBody>();
            if (playerBody.IsNull())
            {
                return;
            }

            if (IsPlayerAvailable(playerBody))
            {
                abilityData.Apply(null, gameObject, playerBody.GameObject, null, null);
            }
        }


        public void Setup(BushSettings bushSettings, AbilityData abilityData)
        {
            this.bushSettings = bushSettings;
            this.abilityData = abilityData;

            bushBody.SetSize(bushSettings.Size);
        }


        public bool IsPlayerBodyLargerThanBush(float radius)
        {
            // Example: a bush radius of 2 and a ratio of 1.5 give 3, so only a player radius above
            // 3 counts as larger.
            var bushRadiusWithBonus = bushBody.Radius * bushSettings.SizeDifferentRationForPlayerBody;
            return radius > bushRadiusWithBonus;
        }


        private bool IsPlayerAvailable(IPlayerBody playerBody)
        {
            var player = playersContainer.GetPlayer(playerBody.PlayerId);
            if (player == null)
            {
                return false;
            }

            var playerEffects = player.PlayerEffects;
            if (playerEffects.IsBushResist)
            {
                return false;
            }

            if (IsPlayerBodyLargerThanBush(playerBody.Radius))
            {
                // Squared lengths are compared so no square root is needed. The player's centre
                // must lie strictly within the bush radius.
                var distance = bushBody.Position - playerBody.Position;
                return bushBody.Radius * bushBody.Radius > distance.sqrMagnitude;
            }

            return false;
        }
    }
}
