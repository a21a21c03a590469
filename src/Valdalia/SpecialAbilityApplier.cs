/*
 * Logs, then applies the special ability attached to a player's skin, looked up in body settings
 * by the player's skin id.
 */
namespace Valdalia
{
    public class SpecialAbilityApplier : ISpecialAbilityApplier
    {
        private const string Tag = "SpecialAbilityApplier";

        private BodySettings bodySettings;

        public SpecialAbilityApplier(BodySettings bodySettings)
        {
            this.bodySettings = bodySettings;
        }

        public void ApplySpecialAbility(ValdaliaPlayer player)
        {
            GameLogger.Log($"{Tag} ApplySpecialAbility for Player with ID:'{player.UserData.Id}' " +
                $"and with SkinID '{player.UserData.SkinId}'");

            // A skin whose SpecialAbility is null is skipped without error.
            bodySettings.GetSkinBySkinId(player.UserData.SkinId).SpecialAbility?.Apply(player);
        }
    }
}
