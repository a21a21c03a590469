/*
 * Effect data that creates a langolier effect toggling aggression and immortality together. The
 * effect also gets the piece body data, a mass-loss offset and a per-second damage percent.
 */
using UnityEngine;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "LangolierEffectData", menuName = "Objects/Effect/LangolierEffectData")]
    public class LangolierEffectData : EffectData
    {
        [Header("LangolierBaseEffectData")]
        [SerializeField]
        private float damgePerSecondInPercent;
        
        [SerializeField]
        private float massLostOffset;

        [SerializeField] 
        private PlayerPieceBodyData pieceBody;

        public override BaseEffect GetEffect(ValdaliaPlayer player)
        {
            // The lambda captures the player, so the effect can call back later without holding a
            // PlayerEffects reference itself.
            return new LangolierActiveEffect<int>(handValue => SetLangolier(player, handValue), 
                1, -1, 
                Duration, Type, Level, pieceBody, massLostOffset, damgePerSecondInPercent);
        }

        /// <summary>
        /// Both setters receive the same hand value (1 or -1), so the two states switch together.
        /// </summary>
        private void SetLangolier(ValdaliaPlayer player, int handValue)
        {
            player.PlayerEffects.SetAgressiveWithHand(handValue);
            player.PlayerEffects.SetImmortalWithHand(handValue);
        }
    }
}
